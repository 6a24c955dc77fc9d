using System;
using System.Threading;
using Adapter.ObjectEntity;

namespace Dongle.Example
{
    /// <summary>
    /// Checks a key as a caller of the library does and prints each event.
    /// Usage: DongleExample &lt;Tiny|Superpro&gt; &lt;lock file&gt; [interval ms] [key server] [crc code]
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: DongleExample <Tiny|Superpro> <lock file> [interval ms] [key server] [crc code]");
                return 2;
            }
            DongleType type = (DongleType)Enum.Parse(typeof(DongleType), args[0], true);
            int interval = args.Length > 2 ? int.Parse(args[2]) : 0;

            Dongle dongle = new Dongle(interval, args[1], type, args.Length > 4 ? args[4] : string.Empty);
            if (args.Length > 3) dongle.ServerIP = args[3];

            // Checking ends at the first refusal, which stops the timer; with interval 0 at the
            // first event of either kind.
            ManualResetEvent done = new ManualResetEvent(false);
            dongle.VerifyFailed += delegate (DongleException exception)
            {
                Console.WriteLine("VerifyFailed: " + exception.Message);
                done.Set();
            };
            dongle.VerifySuccessed += delegate (object sender)
            {
                Console.WriteLine("VerifySuccessed: " + sender);
                if (interval <= 0) done.Set();
            };
            dongle.Start(new WinServiceAdapter());
            done.WaitOne();
            return 0;
        }
    }
}
