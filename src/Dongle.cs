/*
 * Verifies a hardware license lock, either once or on a repeating timer, and reports the result
 * through the VerifyFailed and VerifySuccessed events. Start takes an EncryptDataAdapter, and
 * initialize copies the expected serial, user key and optional hardware-serial settings from it.
 * Check then runs on a worker thread, and runs again on each timer tick when Interval is positive.
 * Check branches on DongleType: it compares disk and CPU serials, reads a Tiny device, or runs
 * SuperProCheck. Every failure passes through OnVerifyFailed, which stops the timer before raising
 * the event, so periodic checking ends until Start is called again.
 */
using System;
using TINYLib;
using System.Timers;
using Adapter.ObjectEntity;
using System.Threading;
using System.IO;
using System.Management;

namespace Dongle
{
    public class Dongle
    {
        /// <summary>
        /// Named system semaphore with a single slot, so Tiny reads are serialized across threads
        /// and across every process on the machine that opens "DongleSemaphore".
        /// </summary>
        private Semaphore semaphore;
        /// <summary>
        /// Handlers receive a DongleException holding the failure text, built from CheckForError,
        /// the hardware comparison or a caught exception's message.
        /// </summary>
        public delegate void VerifyFail(DongleException exception);
        /// <summary>
        /// sender is the TinyClass instance after a Tiny read, the serial as decimal text after a
        /// SuperPro check, and null after a hardware-info check.
        /// </summary>
        public delegate void VerifySuccess(object sender);

        /// <summary>
        /// Worker thread running the current Check; timer_Elapsed replaces it only once it has
        /// finished.
        /// </summary>
        private Thread checking;
        /// <summary>
        /// Set by Start and cleared by Stop; calling Start again while it is true does nothing.
        /// </summary>
        private bool enabled;
        /// <summary>
        /// When true, Check compares HDDSerialNo and CpuSerialNo with this machine instead of
        /// reading a device; initialize sets it from the adapter.
        /// </summary>
        private bool _isBasedOnHardwareInfoCheck;
        private System.Timers.Timer timer;
        /// <summary>
        /// Copied from the adapter by initialize and handed to the Tiny device as its password.
        /// </summary>
        private string userKey;
        /// <summary>
        /// Expected lock serial copied by initialize; the Tiny branch compares it with the device
        /// serial, the SuperPro branch with the decimal text of the value read.
        /// </summary>
        private string serialNumber;
        /// <summary>
        /// Null or empty means a local device; otherwise Tiny uses network initialization and
        /// SuperProCheck contacts this server.
        /// </summary>
        private string serverIP;
        private string _hddSerialNo;
        private string _cpuSerialNo;
        /// <summary>
        /// Replaced in initialize by whatever SelectAdapter returns, which may be a
        /// WinServiceAdapter carrying hardware-info settings.
        /// </summary>
        private EncryptDataAdapter adapter;
        private DongleType type;
        public EncryptDataAdapter Adapter
        {
            get { return adapter; }
            set { adapter = value; }
        }
        public event VerifyFail VerifyFailed;
        public event VerifySuccess VerifySuccessed;

        /// <summary>
        /// Milliseconds between checks as given to the Timer; zero or less makes Start run a single
        /// check with no timer.
        /// </summary>
        private int interval = 0;
        private string fileFullName = "";
        /// <summary>
        /// Expected CRC text of Tiny.ocx, compared by CheckCRC when a Tiny read reports error code
        /// 0.
        /// </summary>
        private string crcCode = string.Empty;
        /// <summary>
        /// Only stores settings and wires the timer; nothing is checked until Start.
        /// </summary>
        public Dongle(int CheckingInterval, string lockFileFullName, DongleType dongleType, string crcCode)
        {
            semaphore = new Semaphore(1, 1, "DongleSemaphore");
            // Start sets the timer's interval: a Timer refuses 0, which asks for a single check.
            timer = new System.Timers.Timer();
            // Each tick hands off to timer_Elapsed; AutoReset keeps its default, so ticks repeat
            // until Stop.
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
            Interval = CheckingInterval;
            FileFullName = lockFileFullName;
            Type = dongleType;
            this.crcCode = crcCode;
        }
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // A tick that arrives while the previous check is still running is dropped, so checks
            // on one instance never overlap. With a 1000 ms interval and a 2500 ms check, the
            // ticks at 1000 and 2000 ms are skipped and the tick at 3000 ms starts the next check.
            if (checking == null || !checking.IsAlive)
            {
                checking = new Thread(new ThreadStart(this.Check));
                checking.Start();
            }
        }
        public int Interval
        {
            get { return interval; }
            set { interval = value; }
        }
        public bool Enabled
        {
            get { return enabled; }
        }

        public bool IsBasedOnHardwareInfoCheck
        {
            get
            {
                return _isBasedOnHardwareInfoCheck;
            }
            set
            {
                _isBasedOnHardwareInfoCheck = value;
            }
        }

        public DongleType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }
        public string ServerIP
        {
            set { serverIP = value; }
            get { return serverIP; }
        }

        public string HDDSerialNo
        {
            get { return _hddSerialNo; }
            set { _hddSerialNo = value; }
        }

        public string CpuSerialNo
        {
            get { return _cpuSerialNo; }
            set { _cpuSerialNo = value; }
        }
        /// <summary>
        /// Runs on the thread created by Start or timer_Elapsed, so events raised here arrive on
        /// that worker thread. A DongleType other than Tiny or Superpro raises no event at all.
        /// </summary>
        public void Check()
        {
            TINYLib.TinyClass tinyClass = null;
            string errString = string.Empty;

            switch (type)
            {
                case DongleType.Tiny:
                    // Hardware mode never touches the device, so tinyClass is still null and
                    // success passes null as sender.
                    if (IsBasedOnHardwareInfoCheck)
                    {
                        if (!CheckForHardwareInfo(out errString))
                            OnVerifyFailed(new DongleException(errString));
                        else
                            OnVerifySuccessed(tinyClass);
                    }
                    else
                    {
                        try
                        {
                            tinyClass = new TinyClass();
                            // Taken after the TinyClass is created. The finally releases it only
                            // when tinyClass is non-null, which holds whenever this wait was
                            // reached.
                            semaphore.WaitOne();
                            tinyClass.ShowTinyInfo = false;
                            // A server address selects network initialization; without one, the
                            // local Initialize path is used.
                            if (!string.IsNullOrEmpty(ServerIP))
                            {
                                tinyClass.ServerIP = ServerIP;
                                if (!tinyClass.NetWorkINIT) tinyClass.NetWorkINIT = true;
                            }
                            else tinyClass.Initialize = true;

                            tinyClass.UserPassWord = userKey;
                            tinyClass.ShowTinyInfo = true;

                            // The device's error code, special ID and serial are read after the
                            // password is set, and a single returned message, or none, decides the
                            // outcome.
                            errString = CheckForError(tinyClass.TinyErrCode, tinyClass.SpecialID, tinyClass.SerialNumber);

                            if (!string.IsNullOrEmpty(errString))
                                OnVerifyFailed(new DongleException(errString));
                            else
                                OnVerifySuccessed(tinyClass);
                        }
                        catch (Exception exception)
                        {
                            string excErr = string.Empty;
                            // COM failures are recognized by HRESULT text in the message and
                            // replaced with localized messages; any other exception keeps its own
                            // message.
                            if (exception.Message.IndexOf("80040154") > 0)
                                excErr = "فایل قفل روی این کامپیوتر رجیستر نشده است";
                            else if (exception.Message.IndexOf("8007007") > 0)
                                excErr = "فایل قفل موجود نمیباشد";
                            else
                            {
                                excErr = exception.Message;
                                if (excErr.Contains(@"Class not registered (Exception from HRESULT: 0x80040154 (REGDB_E_CLASSNOTREG))"))
                                    excErr = "لطفاً درایور قفل را نصب کنید";
                                excErr = exception.Message;
                            }
                            OnVerifyFailed(new DongleException(excErr));
                        }
                        finally
                        {
                            // Disconnects and releases the semaphore even when the check failed or
                            // threw, so the next check in any process can take it.
                            if (tinyClass != null)
                            {
                                tinyClass.ShowTinyInfo = false;
                                tinyClass.DisconnectFromTinyHID();
                                semaphore.Release(1);
                            }
                        }
                    }
                    break;
                case DongleType.Superpro:
                    if (IsBasedOnHardwareInfoCheck)
                    {
                        if (!CheckForHardwareInfo(out errString))
                            OnVerifyFailed(new DongleException(errString));
                        else
                            OnVerifySuccessed(tinyClass);
                    }
                    else
                    {
                        try
                        {
                            // A new SuperProCheck is created for each check, so each run formats
                            // and initializes its own packet; its failures throw and land in the
                            // catch below.
                            SuperProCheck superProCheck = new SuperProCheck();

                            long SerialNumber = 0;
                            // Check fills SerialNumber, which is compared as decimal text: a read
                            // value of 74565 must match a stored serialNumber of "74565".
                            superProCheck.Check(ref SerialNumber, ServerIP);
                            if (SerialNumber.ToString() != serialNumber)
                                OnVerifyFailed(new DongleException("شماره سریال معتبر نیست"));
                            else
                                OnVerifySuccessed(SerialNumber.ToString());
                        }
                        catch (Exception exception)
                        {
                            // A failing SuperProCheck step arrives here with the step name and
                            // status name already in its message.
                            OnVerifyFailed(new DongleException(exception.Message));
                        }
                    }
                    break;
            }

        }

        /// <summary>
        /// Passes when every configured serial matches this machine. With both HDDSerialNo and
        /// CpuSerialNo set, both must match; with one set, only that one is compared; with both
        /// blank, the check passes. Configured values are trimmed but machine values are compared
        /// as read, so "  ABC " matches a disk serial "ABC". Both properties must be non-null,
        /// which initialize ensures by resetting them to empty.
        /// </summary>
        private bool CheckForHardwareInfo(out string err)
        {
            bool returnValue = true;
            err = string.Empty;

            string type = string.Empty;
            string model = string.Empty;
            string serial = string.Empty;
            string cpuID = string.Empty;
            GetHardwareInfo(out type, out model, out serial, out cpuID);

            if (!HDDSerialNo.Trim().Equals(string.Empty) && !CpuSerialNo.Trim().Equals(string.Empty))
            {
                if (!HDDSerialNo.Trim().Equals(serial) || !CpuSerialNo.Trim().Equals(cpuID))
                    returnValue = false;
            }
            else if (!HDDSerialNo.Trim().Equals(string.Empty))
            {
                if (!HDDSerialNo.Trim().Equals(serial))
                    returnValue = false;
            }
            else if (!CpuSerialNo.Trim().Equals(string.Empty))
            {
                if (!CpuSerialNo.Trim().Equals(cpuID))
                    returnValue = false;
            }

            if (!returnValue)
                err = "مشخصات قفل سیستم نامعتبر می باشد";

            // Success is derived from err being empty, and err is set only when returnValue turned
            // false.
            return err.Trim().Equals(string.Empty);
        }
        /// <summary>
        /// CheckForHardwareInfo uses only serial and cpuID; type and model are read and not used.
        /// </summary>
        private void GetHardwareInfo(out string type, out string model, out string serial, out string cpuID)
        {
            GetInfo hwInfo = new GetInfo();
            cpuID = hwInfo.GetCPUId();
            hwInfo.GetHWInfo(out type, out model, out serial);
        }

        /// <summary>
        /// Requires adapter to be set already, as both Start overloads do first.
        /// </summary>
        private void initialize()
        {
            // A missing lock file is reported through VerifyFailed, but the adapter lookup below
            // still runs with the same path.
            if (!File.Exists(FileFullName)) OnVerifyFailed(new DongleException("فایل قفل موجود نیست"));
            this.adapter.LockPath = FileFullName;
            // SelectAdapter's result replaces the field; a null result leaves serialNumber,
            // userKey and the hardware settings as they were.
            object object1 = this.adapter.SelectAdapter(adapter);
            this.adapter = (EncryptDataAdapter)object1;
            if (this.adapter != null)
            {
                serialNumber = adapter.SerialNumber;
                userKey = adapter.UserKey;
                // Hardware mode and serials are reset first, so an adapter for which the casts
                // below fail ends up with device checking and empty serials.
                IsBasedOnHardwareInfoCheck = false;
                HDDSerialNo = string.Empty;
                CpuSerialNo = string.Empty;
                try
                {
                    // The cast throws InvalidCastException for any adapter that is not a
                    // WinServiceAdapter, and the empty catch keeps the defaults set above.
                    this.IsBasedOnHardwareInfoCheck = ((WinServiceAdapter)object1).IsBasedOnHardwareInfoCheck;
                }
                catch { }
                if (IsBasedOnHardwareInfoCheck)
                {
                    try
                    {
                        this.HDDSerialNo = ((WinServiceAdapter)object1).HDDSerialNo;
                        this.CpuSerialNo = ((WinServiceAdapter)object1).CpuSerialNo;
                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// Returns an empty string on success, otherwise a message. Codes 1 to 8 map to fixed
        /// messages; code 0 runs CheckCRC; any other code produces no message and falls through to
        /// the ID and serial checks.
        /// </summary>
        private string CheckForError(short errCode, string SpecID, string SerialNo)
        {
            string returnValue = string.Empty;
            switch (errCode)
            {
                case 0:
                    // CheckCRC throws if Tiny.ocx cannot be opened, and Check's catch reports that
                    // as a failure.
                    if (!CheckCRC(crcCode)) returnValue = "Lock CRC Failed";
                    break;
                case 1:
                    returnValue = "قفل سخت افزاری یافت نشد";
                    break;
                case 2:
                    returnValue = "کلمه عبور قفل نامعتبر است";
                    break;
                case 3:
                    returnValue = "Lock Change";
                    break;
                case 4:
                    returnValue = "Error in writhin";
                    break;
                case 5:
                    returnValue = "Error in Network init";
                    break;
                case 6:
                    returnValue = "سرویس قفل متوقف است یا نام سرور قفل نامشخص میباشد";
                    break;
                case 7:
                    returnValue = "Error Login permission In Lock";
                    break;
                case 8:
                    returnValue = "Error in Packet Sniff";
                    break;
            }
            // The ID and serial checks run only when the error code produced no message. If both
            // fail, the serial message is returned because it is assigned last.
            if (string.IsNullOrEmpty(returnValue))
            {
                if (!SpecID.Equals("Dorvinex8964431"))
                {
                    returnValue = "شناسه ویژه قفل نادرست است";
                }
                if (!SerialNo.Equals(serialNumber))
                {
                    returnValue = "شماره سریال قفل نادرست است";
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Opens Tiny.ocx in the system directory through CrcStream, requests GetCRC32 over the
        /// full file length, and compares its trimmed text form with crcCode.
        /// </summary>
        private bool CheckCRC(string crcCode)
        {
            string path = System.Environment.SystemDirectory + "\\Tiny.ocx";
            // FileMode.Open throws FileNotFoundException when the file is absent, and the
            // exception propagates to the caller.
            CrcStream stream = new CrcStream(new FileStream(path, FileMode.Open, FileAccess.Read));
            byte[] buff = new byte[stream.Length];
            bool returnValue = stream.GetCRC32(buff, 0, buff.Length).ToString().Trim().Equals(crcCode);
            stream.Close();
            return returnValue;
        }
        /// <summary>
        /// Stops the timer before notifying, so handlers see Enabled as false and later ticks start
        /// no checks; a check already running still finishes.
        /// </summary>
        private void OnVerifyFailed(DongleException exception)
        {
            Stop();

            if (VerifyFailed != null)
                VerifyFailed(exception);
        }

        private void OnVerifySuccessed(object sender)
        {
            if (VerifySuccessed != null)
                VerifySuccessed(sender);
        }

        public string FileFullName
        {
            get { return fileFullName; }
            set { fileFullName = value; }
        }

        /// <summary>
        /// Starts one check at once and, with Interval above zero, also starts the timer, whose
        /// first tick comes one Interval later. It returns true both here and when already started;
        /// the verification result arrives later through the events.
        /// </summary>
        public bool Start(EncryptDataAdapter encryptAdapter)
        {
            if (!enabled)
            {
                adapter = encryptAdapter;
                initialize();
                if (Interval > 0)
                {
                    checking = new Thread(new ThreadStart(this.Check));
                    checking.Start();

                    timer.Interval = Interval;
                    timer.Start();
                }
                else
                {
                    checking = new Thread(new ThreadStart(this.Check));
                    checking.Start();
                }
                enabled = true;
            }
            return enabled;
        }

        /// <summary>
        /// Behaves like Start, except that with Interval above zero and flg false no check runs and
        /// the timer stays stopped, yet Enabled still becomes true. With Interval zero or less, flg
        /// is ignored and one check runs.
        /// </summary>
        public bool Start(EncryptDataAdapter encryptAdapter, Boolean flg)
        {
            if (!enabled)
            {
                adapter = encryptAdapter;
                initialize();
                if (Interval > 0)
                {
                    if (flg)
                    {
                        checking = new Thread(new ThreadStart(this.Check));
                        checking.Start();

                        timer.Interval = Interval;
                        timer.Start();
                    }
                    else
                    {
                        timer.Stop();
                    }
                }
                else
                {
                    checking = new Thread(new ThreadStart(this.Check));
                    checking.Start();
                }
                enabled = true;
            }
            return enabled;
        }

        /// <summary>
        /// Halts only the timer; a check thread already running is not interrupted and may still
        /// raise an event.
        /// </summary>
        public void Stop()
        {
            if (enabled)
            {
                timer.Stop();
                enabled = false;
            }
        }
    }
}
