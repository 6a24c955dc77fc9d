using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Adapter.ObjectEntity;
using Xunit;

namespace Dongle.Tests
{
    public class DongleTests
    {
        private const int Timeout = 10000;
        /// <summary>
        /// The root is EncryptDataAdapter, so the stub's SelectAdapter, which builds its serializer
        /// from the adapter's own type, reads it only when a plain EncryptDataAdapter is passed to
        /// Start.
        /// </summary>
        private const string PlainLock = "<EncryptDataAdapter><SerialNumber>1234</SerialNumber><UserKey>abcd</UserKey></EncryptDataAdapter>";

        private static string LockFile(string xml)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, xml);
            return path;
        }

        /// <summary>
        /// Subscribes to both events, queueing each failure's message, and a success as a marker.
        /// </summary>
        private static BlockingCollection<string> Events(Dongle dongle)
        {
            // Events may be raised on a timer thread, so a thread-safe queue with a timed take is
            // used instead of plain fields.
            BlockingCollection<string> events = new BlockingCollection<string>();
            dongle.VerifyFailed += delegate (DongleException exception) { events.Add(exception.Message); };
            dongle.VerifySuccessed += delegate (object sender) { events.Add("success"); };
            return events;
        }

        private static string FirstEvent(Dongle dongle, EncryptDataAdapter adapter)
        {
            BlockingCollection<string> events = Events(dongle);
            dongle.Start(adapter);
            string message;
            // Fails the test after 10 seconds without an event instead of hanging.
            Assert.True(events.TryTake(out message, Timeout));
            return message;
        }

        [Theory]
        [InlineData(DongleType.Tiny, null, "قفل سخت افزاری یافت نشد")]
        [InlineData(DongleType.Tiny, "127.0.0.1", "سرویس قفل متوقف است یا نام سرور قفل نامشخص میباشد")]
        [InlineData(DongleType.Superpro, null, "FindFirstUnit Failed: SP_UNIT_NOT_FOUND")]
        public void KeyCheckIsRefusedWhenNoKeyAnswers(DongleType type, string server, string expected)
        {
            // Interval 0 and crc code "0" for every case; only the key type and server vary, and
            // the expected text differs between the local and the server Tiny case.
            Dongle dongle = new Dongle(0, LockFile(PlainLock), type, "0");
            dongle.ServerIP = server;
            Assert.Equal(expected, FirstEvent(dongle, new EncryptDataAdapter()));
        }

        [Fact]
        public void MissingLockFileIsReported()
        {
            // A fresh GUID name in the temp folder gives a path that does not exist.
            Dongle dongle = new Dongle(0, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml"), DongleType.Tiny, "0");
            Assert.Equal("فایل قفل موجود نیست", FirstEvent(dongle, new EncryptDataAdapter()));
        }

        [Theory]
        [InlineData(DongleType.Tiny, "NOT-THIS-DISK", "NOT-THIS-CPU")]
        [InlineData(DongleType.Superpro, "NOT-THIS-DISK", "NOT-THIS-CPU")]
        [InlineData(DongleType.Tiny, "NOT-THIS-DISK", "")]
        [InlineData(DongleType.Tiny, "", "NOT-THIS-CPU")]
        public void HardwareCheckRefusesAnotherMachine(DongleType type, string hddSerial, string cpuId)
        {
            // The serials can't match this machine; the cases with one field empty assert that a
            // mismatch in the other field alone is still refused.
            string lockFile = LockFile("<WinServiceAdapter><SerialNumber>1234</SerialNumber><UserKey>abcd</UserKey>"
                + "<IsBasedOnHardwareInfoCheck>true</IsBasedOnHardwareInfoCheck><HDDSerialNo>" + hddSerial
                + "</HDDSerialNo><CpuSerialNo>" + cpuId + "</CpuSerialNo></WinServiceAdapter>");
            Dongle dongle = new Dongle(0, lockFile, type, "0");
            // A WinServiceAdapter is passed so the serializer accepts the WinServiceAdapter root
            // and reads the hardware fields.
            Assert.Equal("مشخصات قفل سیستم نامعتبر می باشد", FirstEvent(dongle, new WinServiceAdapter()));
        }

        [Fact]
        public void PeriodicCheckStopsAtTheFirstFailure()
        {
            Dongle dongle = new Dongle(200, LockFile(PlainLock), DongleType.Tiny, "0");
            BlockingCollection<string> events = Events(dongle);
            Assert.True(dongle.Start(new EncryptDataAdapter()));
            string message;
            Assert.True(events.TryTake(out message, Timeout));
            // A first check that fails before Start sets Enabled leaves the timer running until
            // the next tick's check fails.
            if (dongle.Enabled)
                Assert.True(events.TryTake(out message, Timeout));
            Assert.Equal("قفل سخت افزاری یافت نشد", message);
            Assert.False(dongle.Enabled);
            // No further event within a second shows that the timer stopped after the failure.
            Assert.False(events.TryTake(out message, 1000));
        }

        [Fact]
        public void StartWithoutCheckingRunsNoCheckUntilStopped()
        {
            Dongle dongle = new Dongle(200, LockFile(PlainLock), DongleType.Tiny, "0");
            BlockingCollection<string> events = Events(dongle);
            Assert.True(dongle.Start(new EncryptDataAdapter(), false));
            string message;
            // With checking turned off at Start, no event comes in a second, yet the timer counts
            // as running until Stop.
            Assert.False(events.TryTake(out message, 1000));
            Assert.True(dongle.Enabled);
            dongle.Stop();
            Assert.False(dongle.Enabled);
        }

        [Fact]
        public void DongleExceptionSurvivesSerialization()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, new DongleException("شماره سریال معتبر نیست"));
            stream.Position = 0;
            Assert.Equal("شماره سریال معتبر نیست", ((DongleException)formatter.Deserialize(stream)).Message);
        }

        [Fact]
        public void CrcStreamGivesTheStandardCrc32()
        {
            CrcStream stream = new CrcStream(new MemoryStream(Encoding.ASCII.GetBytes("123456789")));
            byte[] buffer = new byte[stream.Length];
            // 3421780262 is 0xCBF43926, the CRC-32 check value of "123456789"; the buffer is sized
            // from Length, so the whole input is read in one call.
            Assert.Equal(3421780262u, stream.GetCRC32(buffer, 0, buffer.Length));
        }
    }
}
