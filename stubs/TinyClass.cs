// Stand-in for TINYLib.TinyClass, the COM class of the Tiny key driver (Tiny.ocx), which can't be
// had here. A plain class with only the members Dongle.Check uses: it never finds a key, attached
// or through a key service, and always refuses.
namespace TINYLib
{
    public class TinyClass
    {
        private short tinyErrCode = 1;   // no key has been found

        public bool ShowTinyInfo { get; set; }

        public string ServerIP { get; set; }

        public string UserPassWord { get; set; }

        /// <summary>
        /// Setting it to true asks the key service at ServerIP for a key. None serves one, so the
        /// network initialization never succeeds: error code 6.
        /// </summary>
        public bool NetWorkINIT
        {
            get { return false; }
            set { if (value) tinyErrCode = 6; }
        }

        /// <summary>
        /// Setting it to true looks for a locally attached key and finds none: error code 1.
        /// </summary>
        public bool Initialize
        {
            set { if (value) tinyErrCode = 1; }
        }

        public short TinyErrCode
        {
            get { return tinyErrCode; }
        }

        public string SpecialID
        {
            get { return string.Empty; }
        }

        public string SerialNumber
        {
            get { return string.Empty; }
        }

        public void DisconnectFromTinyHID() { }
    }
}
