// Replaces Adapter.ObjectEntity, the maker's lock-file adapter library, which can't be had here.
// Only the members Dongle uses. The lock file is the adapter written as plain XML by
// XmlSerializer, its root named after the adapter's type, for example:
// <WinServiceAdapter><SerialNumber>1234</SerialNumber><UserKey>abcd</UserKey>
// <IsBasedOnHardwareInfoCheck>false</IsBasedOnHardwareInfoCheck></WinServiceAdapter>
using System.IO;
using System.Xml.Serialization;

namespace Adapter.ObjectEntity
{
    public class EncryptDataAdapter
    {
        [XmlIgnore]
        public string LockPath { get; set; }

        public string SerialNumber { get; set; }

        public string UserKey { get; set; }

        /// <summary>
        /// Reads the lock file at LockPath into a new adapter of the given adapter's own type, or
        /// returns null when there is no such file.
        /// </summary>
        public object SelectAdapter(EncryptDataAdapter adapter)
        {
            if (!File.Exists(LockPath)) return null;
            using (FileStream lockFile = File.OpenRead(LockPath))
                return new XmlSerializer(adapter.GetType()).Deserialize(lockFile);
        }
    }

    public class WinServiceAdapter : EncryptDataAdapter
    {
        public WinServiceAdapter()
        {
            HDDSerialNo = string.Empty;
            CpuSerialNo = string.Empty;
        }

        public bool IsBasedOnHardwareInfoCheck { get; set; }

        public string HDDSerialNo { get; set; }

        public string CpuSerialNo { get; set; }
    }
}
