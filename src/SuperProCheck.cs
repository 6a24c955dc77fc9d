/*
 * Reads a serial number from a SuperPro device and verifies the device with a randomly chosen
 * challenge. Check runs a fixed sequence of Superpro calls (packet format, initialize, protocol,
 * terminal-service mode, contact server, shared license and unit search), then reads two memory
 * words into the serial. It then sends one of ten stored queries and compares the reply with the
 * expected answer. A step that does not return SP_SUCCESS throws an Exception naming the step and,
 * through ErrProvider, the status constant. The hex helpers convert query strings to bytes and
 * replies back to text.
 */
using System;
using System.Runtime;
using System.Text;

namespace Dongle
{
    /// <summary>
    /// Each instance owns one Superpro object, and Dongle creates a new instance for every SuperPro
    /// check.
    /// </summary>
    class SuperProCheck
    {
        private const UInt16 VALIDDATA_LENGTH = 4;		      // length of CheckPassword field
        /// <summary>
        /// Maximum number of hex digits isValidData accepts for a cell address, so addresses range
        /// from 0 to FF.
        /// </summary>
        private const UInt16 CELLADDRESS_LENGTH = 2;	      // length of Read/Write field
        private const UInt16 MINIMUM_QUERYDATA_LENGTH = 8;   // length of Query field

        private const UInt16 MIN_ACCESSCODE_RANGE = 0x0000;	// be used to range check
        private const UInt16 MAX_ACCESSCODE_RANGE = 0x0007;

        /// <summary>
        /// Every device call goes through this object; RNBOsproCleanup is called on it at the end
        /// of a Check in which all steps passed.
        /// </summary>
        Superpro oSuperPro;

        UInt16 WritePW = 0;
        UInt16 OverWritePW1 = 0;
        UInt16 OverWritePW2 = 0;

        public SuperProCheck()
        {
            oSuperPro = new Superpro();
        }

        /// <summary>
        /// Validates a hex string of at most length characters and parses it into OutData. Returns
        /// 0 on success, 1 when empty, 2 when too long, and 3 when a character is not a hex digit
        /// or the value exceeds 16 bits. For example, "2A" with length 2 returns 0 and sets OutData
        /// to 42, while "12A" returns 2 and leaves OutData unchanged.
        /// </summary>
        private static int isValidData(string thisString, UInt16 length, ref UInt16 OutData)
        {
            // Check length as hexadecimal string
            if (thisString.Length <= 0)
                return 1;

            if (thisString.Length > length)
                return 2;

            // Check if hexadecimal
            if (readHexData(thisString, ref OutData) == -1)
                return 3;

            return 0;
        }

        /// <summary>
        /// Returns -1 without touching OutData when any character falls outside 0-9, A-F and a-f;
        /// otherwise it parses the string in base 16. "10000" passes the digit loop, but
        /// Convert.ToUInt16 throws OverflowException, and the catch turns that into -1 as well.
        /// </summary>
        public static int readHexData(string thisString, ref ushort OutData)
        {
            for (int i = 0; i < thisString.Length; )
            {
                char[] cTemp = new char[1];
                cTemp = thisString.ToCharArray(i, 1);
                if (!((cTemp[0] >= '0' && cTemp[0] <= '9') || ((cTemp[0] >= 'A') && (cTemp[0] <= 'F')) || ((cTemp[0] >= 'a') && (cTemp[0] <= 'f')))) return -1;
                i++;
            }
            try
            {
                OutData = Convert.ToUInt16(thisString, 16);
            }
            catch { return -1; }
            return 0;
        }

        /// <summary>
        /// Turns a hex string into bytes, two characters per byte, high digit first; ToUpper folds
        /// lowercase letters. The input must hold an even number of valid hex digits, and Check
        /// passes only 8-character strings, giving 4 bytes.
        /// </summary>
        private byte[] ConvertQueryData(string input)
        {
            int i = 0, k = 0;
            char[] tCHAR = new Char[1];
            char[] bCHAR = new Char[1];
            byte[] bOut = new byte[input.Length / 2];
            byte tempBIN, bottomBIN;
            string sUpper = input.ToUpper();
            int length = sUpper.Length;
            for (i = 0; i < sUpper.Length; i += 2)
            {
                tCHAR = sUpper.ToCharArray(i, 1);
                bCHAR = sUpper.ToCharArray(i + 1, 1);

                // Digits map by subtracting 48 for '0'-'9' and 55 for 'A'-'F', so "A5" gives 10*16
                // + 5 = 165.
                if ((tCHAR[0] >= '0') && (tCHAR[0] <= '9')) tempBIN = (byte)((tCHAR[0] - 48) * 16);
                else tempBIN = (byte)((tCHAR[0] - 55) * 16);

                if ((bCHAR[0] >= '0') && (bCHAR[0] <= '9')) bottomBIN = (byte)(bCHAR[0] - 48);
                else bottomBIN = (byte)(bCHAR[0] - 55);

                bOut[k] = (byte)(tempBIN + bottomBIN);
                k++;
            }
            return bOut;
        }

        /// <summary>
        /// Produces uppercase hex with two digits per byte in normal order. IntToHex emits the low
        /// digit first, so each pair is swapped back: byte 0x5F comes out of IntToHex as "F5" and
        /// becomes "5F" here, and the bytes 0x0A, 0xFF give "0AFF".
        /// </summary>
        private string ConvertResponse(byte[] charString)
        {
            StringBuilder hexSB = new StringBuilder();
            StringBuilder outQuerySB = new StringBuilder();
            for (int i = 0; i < charString.Length; i++)
            {
                hexSB.Append(IntToHex(charString[i], 2));
            }

            // Every group is exactly two characters, because a byte never exceeds FF and IntToHex
            // pads to two digits.
            for (int j = 0; j < hexSB.Length; j += 2)
            {
                outQuerySB.Append(hexSB[j + 1]);
                outQuerySB.Append(hexSB[j]);
            }

            return outQuerySB.ToString();
        }

        /// <summary>
        /// Builds hex digits least significant first and pads with '0' until there are at least
        /// length digits. With length 2, 255 gives "FF", 10 gives "A0" and 0 gives "00". Values
        /// needing more than length digits still get all of them.
        /// </summary>
        private string IntToHex(int decValue, int length)
        {
            StringBuilder hexSB = new StringBuilder();
            char hexDigit;
            int i, dValue = decValue, numsCount = 0;
            while ((dValue > 0) || (numsCount < length))
            {
                i = dValue % 16;
                if (i > 9) hexDigit = (char)(i + 55);
                else hexDigit = (char)(i + 48);
                hexSB.Append(hexDigit);
                dValue = dValue / 16;
                numsCount += 1;
            }

            return hexSB.ToString();
        }

        /// <summary>
        /// Throws on the first failing step instead of returning a status, so the caller learns of
        /// failure only through the exception. serialNumber is written only after the unit is found
        /// and both words are read.
        /// </summary>
        public void Check(ref long serialNumber, string Srv)
        {
            // The calls below run in this fixed order, each starting only after the previous one
            // returned SP_SUCCESS.
            int ret = oSuperPro.RNBOsproFormatPacket(Superpro.SPRO_APIPACKET_SIZE);
            if (ret != Superpro.SP_SUCCESS)
                throw new Exception("FormatPacket Failed: " + ErrProvider(ret));

            ret = oSuperPro.RNBOsproInitialize();
            if (ret != Superpro.SP_SUCCESS)
                throw new Exception("Initialize Failed: " + ErrProvider(ret));


            int iProtocol = 1;
            ret = oSuperPro.RNBOsproSetProtocol(iProtocol);
            if (ret != Superpro.SP_SUCCESS)
                throw new Exception("SetProtocol Failed: " + ErrProvider(ret));

            // Passes dg.RNBO_SPN_LOCAL, value 1, as the terminal-service mode.
            int iMode = (int)dg.RNBO_SPN_LOCAL;
            ret = oSuperPro.RNBOsproCheckTerminalService(iMode);
            if (ret != Superpro.SP_SUCCESS)
                throw new Exception("CheckTerminalService Failed: " + ErrProvider(ret));

            string sServer = "";
            // With no server given, the literal "RNBO_STANDALONE" is passed as the contact server;
            // otherwise the caller's ServerIP is passed unchanged.
            if (string.IsNullOrEmpty(Srv))
                sServer = "RNBO_STANDALONE";
            else
                sServer = Srv;
            ret = oSuperPro.RNBOsproSetContactServer(sServer);
            if (ret != Superpro.SP_SUCCESS)
                throw new Exception("SetContactServer Failed: " + ErrProvider(ret));

            UInt16 T_flags = 1;
            UInt16 SetWritePW = 0x0000;

            // Takes the two fixed values above; a non-success status throws like every other step.
            ret = oSuperPro.RNBOsproSetSharedLicense(T_flags, SetWritePW);
            if (ret != Superpro.SP_SUCCESS)
                throw new Exception("SetSharedLicense Failed: " + ErrProvider(ret));

            string sPassword = "12D8";
            UInt16 passwordU16 = 0;
            // readHexData writes the parsed 16-bit value into passwordU16 for the unit search; its
            // return value is not tested here.
            readHexData(sPassword, ref passwordU16);

            ret = oSuperPro.RNBOsproFindFirstUnit(passwordU16);
            if (ret != Superpro.SP_SUCCESS)
                throw new Exception("FindFirstUnit Failed: " + ErrProvider(ret));

            // Two words read from fixed cells are joined as hex text and parsed as one number.
            // Convert.ToString with base 16 drops leading zeros, so the words 0x12 and 0x0345 join
            // to "12345", which parses to 0x12345 = 74565.
            UInt16 address = 0x0000, tempRead = 0x0;
            string sval = "";
            // isValidData writes the parsed cell address into address. Each assignment replaces
            // ret, so only the status of the second RNBOsproRead is tested below.
            ret = isValidData("2A", CELLADDRESS_LENGTH, ref address);
            ret = oSuperPro.RNBOsproRead(address, ref tempRead);
            sval = System.Convert.ToString(tempRead, 16);
            ret = isValidData("2B", CELLADDRESS_LENGTH, ref address);
            ret = oSuperPro.RNBOsproRead(address, ref tempRead);
            sval = sval + System.Convert.ToString(tempRead, 16);
            serialNumber = System.Convert.ToInt64(sval, 16);
            if (ret != Superpro.SP_SUCCESS)
                throw new Exception("Read Serial Failed: " + ErrProvider(ret));

            // Passed by reference to RNBOsproQuery and not read afterwards.
            uint QueryLength = 0;

            // Ten challenge pairs: column 0 is sent to the device, and column 1 is the expected
            // reply as uppercase hex.
            string[,] Queryinfo = new string[,] 
                {
                    {"6CC35F13", "687E53E5"},
                    {"0BDB75F7", "9C27496F"},
                    {"312F65A3", "53445DC9"},
                    {"F7C52AFB", "87145FD0"},
                    {"3A54B3FE", "A1C06129"},
                    {"94617F04", "28CD9C60"},
                    {"8AA86A43", "00FF89BF"},
                    {"07BDC798", "3BD2A7E4"},
                    {"0AF3AE85", "9489DDE4"},
                    {"9B7D9776", "562857FC"}
                };

            Random rand = new Random();
            // Next(10) returns a value from 0 to 9, one per row of Queryinfo; the bound must
            // change if rows are added or removed.
            int id = rand.Next(10);

            string sQueryData = Queryinfo[id, 0];

            // The query goes to the cell address parsed from this literal.
            ret = isValidData("3A", CELLADDRESS_LENGTH, ref address);
            byte[] queryDataByte = new byte[(int)(sQueryData.Length / 2)];
            // Receives the device's reply, one byte per query byte: 4 bytes for an 8-character
            // query.
            byte[] queryResultByte = new byte[(int)(sQueryData.Length / 2)];

            queryDataByte = this.ConvertQueryData(sQueryData);

            // The last argument is the byte count, 8 characters / 2 = 4.
            ret = oSuperPro.RNBOsproQuery(address, queryDataByte, queryResultByte, ref QueryLength, Convert.ToUInt16(sQueryData.Length / 2));
            string respQuery = ConvertResponse(queryResultByte);

            // A reply that differs from the expected text replaces ret with 436, so the status
            // test throws with "Query Not Matched". A matching reply leaves the query call's own
            // status to be tested.
            if (respQuery != Queryinfo[id, 1])
                ret = 436;

            if (ret != Superpro.SP_SUCCESS)
                throw new Exception("Check Query Failed: " + ErrProvider(ret));

            // Reached only when no step above threw.
            oSuperPro.RNBOsproCleanup();
        }

        /// <summary>
        /// Maps a status code to its constant name for the exception messages thrown in Check. Any
        /// unlisted code yields an empty string, so the message ends right after the colon.
        /// </summary>
        private string ErrProvider(int errorCode)
        {
            string err = "";

            switch (errorCode)
            {
                case (int)Superpro.SP_INVALID_FUNCTION_CODE:
                    err = "SP_INVALID_FUNCTION_CODE";
                    break;
                case (int)Superpro.SP_INVALID_PACKET:
                    err = "SP_INVALID_PACKET";
                    break;
                case (int)Superpro.SP_UNIT_NOT_FOUND:
                    err = "SP_UNIT_NOT_FOUND";
                    break;
                case (int)Superpro.SP_ACCESS_DENIED:
                    err = "SP_ACCESS_DENIED";
                    break;
                case (int)Superpro.SP_INVALID_MEMORY_ADDRESS:
                    err = "SP_INVALID_MEMORY_ADDRESS";
                    break;
                case (int)Superpro.SP_INVALID_ACCESS_CODE:
                    err = "SP_INVALID_ACCESS_CODE";
                    break;
                case (int)Superpro.SP_PORT_IS_BUSY:
                    err = "SP_PORT_IS_BUSY";
                    break;
                case (int)Superpro.SP_WRITE_NOT_READY:
                    err = "SP_WRITE_NOT_READY";
                    break;
                case (int)Superpro.SP_NO_PORT_FOUND:
                    err = "SP_NO_PORT_FOUND";
                    break;
                case (int)Superpro.SP_ALREADY_ZERO:
                    err = "SP_ALREADY_ZERO";
                    break;
                case (int)Superpro.SP_DRIVER_OPEN_ERROR:
                    err = "SP_DRIVER_OPEN_ERROR";
                    break;
                case (int)Superpro.SP_DRIVER_NOT_INSTALLED:
                    err = "SP_DRIVER_NOT_INSTALLED";
                    break;
                case (int)Superpro.SP_IO_COMMUNICATIONS_ERROR:
                    err = "SP_IO_COMMUNICATIONS_ERROR";
                    break;
                case (int)Superpro.SP_PACKET_TOO_SMALL:
                    err = "SP_PACKET_TOO_SMALL";
                    break;
                case (int)Superpro.SP_INVALID_PARAMETER:
                    err = "SP_INVALID_PARAMETER";
                    break;
                case (int)Superpro.SP_MEM_ACCESS_ERROR:
                    err = "SP_MEM_ACCESS_ERROR";
                    break;
                case (int)Superpro.SP_VERSION_NOT_SUPPORTED:
                    err = "SP_VERSION_NOT_SUPPORTED";
                    break;
                case (int)Superpro.SP_OS_NOT_SUPPORTED:
                    err = "SP_OS_NOT_SUPPORTED";
                    break;
                case (int)Superpro.SP_QUERY_TOO_LONG:
                    err = "SP_QUERY_TOO_LONG";
                    break;
                case (int)Superpro.SP_INVALID_COMMAND:
                    err = "SP_INVALID_COMMAND";
                    break;
                case (int)Superpro.SP_MEM_ALIGNMENT_ERROR:
                    err = "SP_MEM_ALIGNMENT_ERROR";
                    break;
                case (int)Superpro.SP_DRIVER_IS_BUSY:
                    err = "SP_DRIVER_IS_BUSY";
                    break;
                case (int)Superpro.SP_PORT_ALLOCATION_FAILURE:
                    err = "SP_PORT_ALLOCATION_FAILURE";
                    break;
                case (int)Superpro.SP_PORT_RELEASE_FAILURE:
                    err = "SP_PORT_RELEASE_FAILURE";
                    break;
                case (int)Superpro.SP_ACQUIRE_PORT_TIMEOUT:
                    err = "SP_ACQUIRE_PORT_TIMEOUT";
                    break;
                case (int)Superpro.SP_SIGNAL_NOT_SUPPORTED:
                    err = "SP_SIGNAL_NOT_SUPPORTED";
                    break;
                case (int)Superpro.SP_UNKNOWN_MACHINE:
                    err = "SP_UNKNOWN_MACHINE";
                    break;
                case (int)Superpro.SP_SYS_API_ERROR:
                    err = "SP_SYS_API_ERROR";
                    break;
                case (int)Superpro.SP_UNIT_IS_BUSY:
                    err = "SP_UNIT_IS_BUSY";
                    break;
                case (int)Superpro.SP_INVALID_PORT_TYPE:
                    err = "SP_INVALID_PORT_TYPE";
                    break;
                case (int)Superpro.SP_INVALID_MACH_TYPE:
                    err = "SP_INVALID_MACH_TYPE";
                    break;
                case (int)Superpro.SP_INVALID_IRQ_MASK:
                    err = "SP_INVALID_IRQ_MASK";
                    break;
                case (int)Superpro.SP_INVALID_CONT_METHOD:
                    err = "SP_INVALID_CONT_METHOD";
                    break;
                case (int)Superpro.SP_INVALID_PORT_FLAGS:
                    err = "SP_INVALID_PORT_FLAGS";
                    break;
                case (int)Superpro.SP_INVALID_LOG_PORT_CFG:
                    err = "SP_INVALID_LOG_PORT_CFG";
                    break;
                case (int)Superpro.SP_INVALID_OS_TYPE:
                    err = "SP_INVALID_OS_TYPE";
                    break;
                case (int)Superpro.SP_INVALID_LOG_PORT_NUM:
                    err = "SP_INVALID_LOG_PORT_NUM";
                    break;
                case (int)Superpro.SP_INVALID_ROUTER_FLGS:
                    err = "SP_INVALID_ROUTER_FLGS";
                    break;
                case (int)Superpro.SP_INIT_NOT_CALLED:
                    err = "SP_INIT_NOT_CALLED";
                    break;
                case (int)Superpro.SP_DRVR_TYPE_NOT_SUPPORTED:
                    err = "SP_DRVR_TYPE_NOT_SUPPORTED";
                    break;
                case (int)Superpro.SP_FAIL_ON_DRIVER_COMM:
                    err = "SP_FAIL_ON_DRIVER_COMM";
                    break;
                case (int)Superpro.SP_SERVER_PROBABLY_NOT_UP:
                    err = "SP_SERVER_PROBABLY_NOT_UP";
                    break;
                case (int)Superpro.SP_UNKNOWN_HOST:
                    err = "SP_UNKNOWN_HOST";
                    break;
                case (int)Superpro.SP_SENDTO_FAILED:
                    err = "SP_SENDTO_FAILED";
                    break;
                case (int)Superpro.SP_SOCKET_CREATION_FAILED:
                    err = "SP_SOCKET_CREATION_FAILED";
                    break;
                case (int)Superpro.SP_NORESOURCES:
                    err = "SP_NORESOURCES";
                    break;
                case (int)Superpro.SP_BROADCAST_NOT_SUPPORTED:
                    err = "SP_BROADCAST_NOT_SUPPORTED";
                    break;
                case (int)Superpro.SP_BAD_SERVER_MESSAGE:
                    err = "SP_BAD_SERVER_MESSAGE";
                    break;
                case (int)Superpro.SP_NO_SERVER_RUNNING:
                    err = "SP_NO_SERVER_RUNNING";
                    break;
                case (int)Superpro.SP_NO_NETWORK:
                    err = "SP_NO_NETWORK";
                    break;
                case (int)Superpro.SP_NO_SERVER_RESPONSE:
                    err = "SP_NO_SERVER_RESPONSE";
                    break;
                case (int)Superpro.SP_NO_LICENSE_AVAILABLE:
                    err = "SP_NO_LICENSE_AVAILABLE";
                    break;
                case (int)Superpro.SP_INVALID_LICENSE:
                    err = "SP_INVALID_LICENSE";
                    break;
                case (int)Superpro.SP_INVALID_OPERATION:
                    err = "SP_INVALID_OPERATION";
                    break;
                case (int)Superpro.SP_BUFFER_TOO_SMALL:
                    err = "SP_BUFFER_TOO_SMALL";
                    break;
                case (int)Superpro.SP_INTERNAL_ERROR:
                    err = "SP_INTERNAL_ERROR";
                    break;
                case (int)Superpro.SP_PACKET_ALREADY_INITIALIZED:
                    err = "SP_PACKET_ALREADY_INITIALIZED";
                    break;
                case (int)Superpro.SP_PROTOCOL_NOT_INSTALLED:
                    err = "SP_PROTOCOL_NOT_INSTALLED";
                    break;
                case (int)Superpro.SP_NO_LEASE_FEATURE:
                    err = "SP_NO_LEASE_FEATURE";
                    break;
                case (int)Superpro.SP_LEASE_EXPIRED:
                    err = "SP_LEASE_EXPIRED";
                    break;
                case (int)Superpro.SP_COUNTER_LIMIT_REACHED:
                    err = "SP_COUNTER_LIMIT_REACHED";
                    break;
                case (int)Superpro.SP_NO_DIGITAL_SIGNATURE:
                    err = "SP_NO_DIGITAL_SIGNATURE";
                    break;
                case (int)Superpro.SP_SYS_FILE_CORRUPTED:
                    err = "SP_SYS_FILE_CORRUPTED";
                    break;
                case (int)Superpro.SP_STRING_BUFFER_TOO_LONG:
                    err = "SP_STRING_BUFFER_TOO_LONG";
                    break;
                case (int)Superpro.SH_SP_BAD_ALGO:
                    err = "SH_SP_BAD_ALGO";
                    break;
                case (int)Superpro.SH_SP_LONG_MSG:
                    err = "SH_SP_LONG_MSG";
                    break;
                case (int)Superpro.SH_SP_READ_ERROR:
                    err = "SH_SP_READ_ERROR";
                    break;
                case (int)Superpro.SH_SP_NOT_ENOUGH_MEMORY:
                    err = "SH_SP_NOT_ENOUGH_MEMORY";
                    break;
                case (int)Superpro.SH_SP_CANNOT_OPEN:
                    err = "SH_SP_CANNOT_OPEN";
                    break;
                case (int)Superpro.SH_SP_WRITE_ERROR:
                    err = "SH_SP_WRITE_ERROR";
                    break;
                case (int)Superpro.SH_SP_CANNOT_OVERWRITE:
                    err = "SH_SP_CANNOT_OVERWRITE";
                    break;
                case (int)Superpro.SH_SP_INVALID_HEADER:
                    err = "SH_SP_INVALID_HEADER";
                    break;
                case (int)Superpro.SH_SP_TMP_CREATE_ERROR:
                    err = "SH_SP_TMP_CREATE_ERROR";
                    break;
                case (int)Superpro.SH_SP_PATH_NOT_THERE:
                    err = "SH_SP_PATH_NOT_THERE";
                    break;
                case (int)Superpro.SH_SP_BAD_FILE_INFO:
                    err = "SH_SP_BAD_FILE_INFO";
                    break;
                case (int)Superpro.SH_SP_NOT_WIN32_FILE:
                    err = "SH_SP_NOT_WIN32_FILE";
                    break;
                case (int)Superpro.SH_SP_INVALID_MACHINE:
                    err = "SH_SP_INVALID_MACHINE";
                    break;
                case (int)Superpro.SH_SP_INVALID_SECTION:
                    err = "SH_SP_INVALID_SECTION";
                    break;
                case (int)Superpro.SH_SP_INVALID_RELOC:
                    err = "SH_SP_INVALID_RELOC";
                    break;
                case (int)Superpro.SH_SP_CRYPT_ERROR:
                    err = "SH_SP_CRYPT_ERROR";
                    break;
                case (int)Superpro.SH_SP_SMARTHEAP_ERROR:
                    err = "SH_SP_SMARTHEAP_ERROR";
                    break;
                case (int)Superpro.SH_SP_IMPORT_OVERWRITE_ERROR:
                    err = "SH_SP_IMPORT_OVERWRITE_ERROR";
                    break;
                case (int)Superpro.SH_SP_NO_PESHELL:
                    err = "SH_SP_NO_PESHELL";
                    break;
                case (int)Superpro.SH_SP_FRAMEWORK_REQUIRED:
                    err = "SH_SP_FRAMEWORK_REQUIRED";
                    break;
                case (int)Superpro.SH_SP_CANNOT_HANDLE_FILE:
                    err = "SH_SP_CANNOT_HANDLE_FILE";
                    break;
                case (int)Superpro.SH_SP_IMPORT_DLL_ERROR:
                    err = "SH_SP_IMPORT_DLL_ERROR";
                    break;
                case (int)Superpro.SH_SP_IMPORT_FUNCTION_ERROR:
                    err = "SH_SP_IMPORT_FUNCTION_ERROR";
                    break;
                case (int)Superpro.SH_SP_X64_SHELL_ENGINE:
                    err = "SH_SP_X64_SHELL_ENGINE";
                    break;
                case (int)Superpro.SH_SP_STRONG_NAME:
                    err = "SH_SP_STRONG_NAME";
                    break;
                case (int)Superpro.SH_SP_FRAMEWORK_10:
                    err = "SH_SP_FRAMEWORK_10";
                    break;
                case (int)Superpro.SH_SP_FRAMEWORK_SDK_10:
                    err = "SH_SP_FRAMEWORK_SDK_10";
                    break;
                case (int)Superpro.SH_SP_FRAMEWORK_11:
                    err = "SH_SP_FRAMEWORK_11";
                    break;
                case (int)Superpro.SH_SP_FRAMEWORK_SDK_11:
                    err = "SH_SP_FRAMEWORK_SDK_11";
                    break;
                case (int)Superpro.SH_SP_FRAMEWORK_20_OR_30:
                    err = "SH_SP_FRAMEWORK_20_OR_30";
                    break;
                case (int)Superpro.SH_SP_FRAMEWORK_SDK_20:
                    err = "SH_SP_FRAMEWORK_SDK_20";
                    break;
                case (int)Superpro.SH_SP_APP_NOT_SUPPORTED:
                    err = "SH_SP_APP_NOT_SUPPORTED";
                    break;
                case (int)Superpro.SH_SP_FILE_COPY:
                    err = "SH_SP_FILE_COPY";
                    break;
                case (int)Superpro.SH_SP_HEADER_SIZE_EXCEED:
                    err = "SH_SP_HEADER_SIZE_EXCEED";
                    break;
                // 436 is the value Check assigns itself when a query reply does not match the
                // expected answer.
                case 436:
                    err = "Query Not Matched";
                    break;
            }

            return err;
        }

        enum WriteAccess { Read_Write = 0, ReadOnly, CounterWord, Locked_hidden_algo };

        /// <summary>
        /// Mode values for RNBOsproCheckTerminalService; Check passes RNBO_SPN_LOCAL.
        /// </summary>
        public enum dg { RNBO_SPN_DRIVER = 0, RNBO_SPN_LOCAL = 1, RNBO_SPN_BROADCAST = 2, RNBO_SPN_ALL_MODES = 3, RNBO_SPN_SERVER_MODES = 4, NONET = 5, };
    }
}
