// Stand-in for Superpro, the key maker's class that talks to a SuperPro key, attached or through
// a key server, which can't be had here. Only the constants and methods SuperProCheck uses, with
// its own numbering of the status codes: the set-up calls succeed, but no unit is ever found, so
// every check is refused.
using System;

namespace Dongle
{
    public class Superpro
    {
        public const int SP_SUCCESS = 0;
        public const int SPRO_APIPACKET_SIZE = 1028;

        public const int SP_INVALID_FUNCTION_CODE = 1;
        public const int SP_INVALID_PACKET = 2;
        public const int SP_UNIT_NOT_FOUND = 3;
        public const int SP_ACCESS_DENIED = 4;
        public const int SP_INVALID_MEMORY_ADDRESS = 5;
        public const int SP_INVALID_ACCESS_CODE = 6;
        public const int SP_PORT_IS_BUSY = 7;
        public const int SP_WRITE_NOT_READY = 8;
        public const int SP_NO_PORT_FOUND = 9;
        public const int SP_ALREADY_ZERO = 10;
        public const int SP_DRIVER_OPEN_ERROR = 11;
        public const int SP_DRIVER_NOT_INSTALLED = 12;
        public const int SP_IO_COMMUNICATIONS_ERROR = 13;
        public const int SP_PACKET_TOO_SMALL = 14;
        public const int SP_INVALID_PARAMETER = 15;
        public const int SP_MEM_ACCESS_ERROR = 16;
        public const int SP_VERSION_NOT_SUPPORTED = 17;
        public const int SP_OS_NOT_SUPPORTED = 18;
        public const int SP_QUERY_TOO_LONG = 19;
        public const int SP_INVALID_COMMAND = 20;
        public const int SP_MEM_ALIGNMENT_ERROR = 21;
        public const int SP_DRIVER_IS_BUSY = 22;
        public const int SP_PORT_ALLOCATION_FAILURE = 23;
        public const int SP_PORT_RELEASE_FAILURE = 24;
        public const int SP_ACQUIRE_PORT_TIMEOUT = 25;
        public const int SP_SIGNAL_NOT_SUPPORTED = 26;
        public const int SP_UNKNOWN_MACHINE = 27;
        public const int SP_SYS_API_ERROR = 28;
        public const int SP_UNIT_IS_BUSY = 29;
        public const int SP_INVALID_PORT_TYPE = 30;
        public const int SP_INVALID_MACH_TYPE = 31;
        public const int SP_INVALID_IRQ_MASK = 32;
        public const int SP_INVALID_CONT_METHOD = 33;
        public const int SP_INVALID_PORT_FLAGS = 34;
        public const int SP_INVALID_LOG_PORT_CFG = 35;
        public const int SP_INVALID_OS_TYPE = 36;
        public const int SP_INVALID_LOG_PORT_NUM = 37;
        public const int SP_INVALID_ROUTER_FLGS = 38;
        public const int SP_INIT_NOT_CALLED = 39;
        public const int SP_DRVR_TYPE_NOT_SUPPORTED = 40;
        public const int SP_FAIL_ON_DRIVER_COMM = 41;
        public const int SP_SERVER_PROBABLY_NOT_UP = 42;
        public const int SP_UNKNOWN_HOST = 43;
        public const int SP_SENDTO_FAILED = 44;
        public const int SP_SOCKET_CREATION_FAILED = 45;
        public const int SP_NORESOURCES = 46;
        public const int SP_BROADCAST_NOT_SUPPORTED = 47;
        public const int SP_BAD_SERVER_MESSAGE = 48;
        public const int SP_NO_SERVER_RUNNING = 49;
        public const int SP_NO_NETWORK = 50;
        public const int SP_NO_SERVER_RESPONSE = 51;
        public const int SP_NO_LICENSE_AVAILABLE = 52;
        public const int SP_INVALID_LICENSE = 53;
        public const int SP_INVALID_OPERATION = 54;
        public const int SP_BUFFER_TOO_SMALL = 55;
        public const int SP_INTERNAL_ERROR = 56;
        public const int SP_PACKET_ALREADY_INITIALIZED = 57;
        public const int SP_PROTOCOL_NOT_INSTALLED = 58;
        public const int SP_NO_LEASE_FEATURE = 59;
        public const int SP_LEASE_EXPIRED = 60;
        public const int SP_COUNTER_LIMIT_REACHED = 61;
        public const int SP_NO_DIGITAL_SIGNATURE = 62;
        public const int SP_SYS_FILE_CORRUPTED = 63;
        public const int SP_STRING_BUFFER_TOO_LONG = 64;
        public const int SH_SP_BAD_ALGO = 65;
        public const int SH_SP_LONG_MSG = 66;
        public const int SH_SP_READ_ERROR = 67;
        public const int SH_SP_NOT_ENOUGH_MEMORY = 68;
        public const int SH_SP_CANNOT_OPEN = 69;
        public const int SH_SP_WRITE_ERROR = 70;
        public const int SH_SP_CANNOT_OVERWRITE = 71;
        public const int SH_SP_INVALID_HEADER = 72;
        public const int SH_SP_TMP_CREATE_ERROR = 73;
        public const int SH_SP_PATH_NOT_THERE = 74;
        public const int SH_SP_BAD_FILE_INFO = 75;
        public const int SH_SP_NOT_WIN32_FILE = 76;
        public const int SH_SP_INVALID_MACHINE = 77;
        public const int SH_SP_INVALID_SECTION = 78;
        public const int SH_SP_INVALID_RELOC = 79;
        public const int SH_SP_CRYPT_ERROR = 80;
        public const int SH_SP_SMARTHEAP_ERROR = 81;
        public const int SH_SP_IMPORT_OVERWRITE_ERROR = 82;
        public const int SH_SP_NO_PESHELL = 83;
        public const int SH_SP_FRAMEWORK_REQUIRED = 84;
        public const int SH_SP_CANNOT_HANDLE_FILE = 85;
        public const int SH_SP_IMPORT_DLL_ERROR = 86;
        public const int SH_SP_IMPORT_FUNCTION_ERROR = 87;
        public const int SH_SP_X64_SHELL_ENGINE = 88;
        public const int SH_SP_STRONG_NAME = 89;
        public const int SH_SP_FRAMEWORK_10 = 90;
        public const int SH_SP_FRAMEWORK_SDK_10 = 91;
        public const int SH_SP_FRAMEWORK_11 = 92;
        public const int SH_SP_FRAMEWORK_SDK_11 = 93;
        public const int SH_SP_FRAMEWORK_20_OR_30 = 94;
        public const int SH_SP_FRAMEWORK_SDK_20 = 95;
        public const int SH_SP_APP_NOT_SUPPORTED = 96;
        public const int SH_SP_FILE_COPY = 97;
        public const int SH_SP_HEADER_SIZE_EXCEED = 98;

        /// <summary>
        /// Every set-up call ignores its arguments and returns SP_SUCCESS without checking them, so
        /// no bad packet size, protocol or server name is ever reported here.
        /// </summary>
        public int RNBOsproFormatPacket(int packetSize) { return SP_SUCCESS; }

        public int RNBOsproInitialize() { return SP_SUCCESS; }

        public int RNBOsproSetProtocol(int protocol) { return SP_SUCCESS; }

        public int RNBOsproCheckTerminalService(int mode) { return SP_SUCCESS; }

        public int RNBOsproSetContactServer(string server) { return SP_SUCCESS; }

        public int RNBOsproSetSharedLicense(UInt16 flags, UInt16 writePassword) { return SP_SUCCESS; }

        /// <summary>
        /// No unit answers to the developer identifier, attached or at the contact server.
        /// </summary>
        public int RNBOsproFindFirstUnit(UInt16 developerId) { return SP_UNIT_NOT_FOUND; }

        /// <summary>
        /// Read and Query always give SP_UNIT_NOT_FOUND and leave data, response and queryLength
        /// untouched, where the real calls read a cell of the found key or send it a query.
        /// </summary>
        public int RNBOsproRead(UInt16 address, ref UInt16 data) { return SP_UNIT_NOT_FOUND; }

        public int RNBOsproQuery(UInt16 address, byte[] queryData, byte[] response, ref uint queryLength, UInt16 length)
        {
            return SP_UNIT_NOT_FOUND;
        }

        public int RNBOsproCleanup() { return SP_SUCCESS; }
    }
}
