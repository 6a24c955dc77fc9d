using System.IO;

namespace Dongle
{
    /// <summary>
    /// Reads from the stream it is built on and gives the CRC-32 of what it read, the common
    /// CRC-32 of zip and Ethernet (reflected polynomial 0xEDB88320).
    /// </summary>
    class CrcStream
    {
        private static readonly uint[] table = MakeTable();
        private Stream stream;

        public CrcStream(Stream stream)
        {
            this.stream = stream;
        }

        public long Length
        {
            get { return stream.Length; }
        }

        /// <summary>
        /// Reads up to count bytes into buffer at offset, stopping early only at the end of the
        /// stream, and returns the CRC-32 of the bytes read.
        /// </summary>
        public uint GetCRC32(byte[] buffer, int offset, int count)
        {
            int read = 0, n;
            while (read < count && (n = stream.Read(buffer, offset + read, count - read)) > 0)
                read += n;

            uint crc = 0xFFFFFFFF;
            for (int i = offset; i < offset + read; i++)
                crc = table[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
            return ~crc;
        }

        public void Close()
        {
            stream.Close();
        }

        private static uint[] MakeTable()
        {
            uint[] crcTable = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                crcTable[i] = c;
            }
            return crcTable;
        }
    }
}
