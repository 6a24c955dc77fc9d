// Stands in for WMI through System.Management, which Mono does not implement (every query throws
// NotImplementedException). Only the members GetInfo uses. It answers from this machine:
// Win32_Processor from /proc/cpuinfo and Win32_DiskDrive from /sys/block. A property the machine
// does not tell is left out, and reads as null, as WMI gives it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get { object value; return properties.TryGetValue(propertyName, out value) ? value : null; }
            set { properties[propertyName] = value; }
        }
    }

    public class ManagementObjectCollection : List<ManagementObject> { }

    public class ManagementObjectSearcher
    {
        // The feature flags of /proc/cpuinfo that stand for the bits of CPUID leaf 1's EDX, from
        // bit 0 up; "-" marks a reserved bit.
        private static readonly string[] edxFlags = ("fpu vme de pse tsc msr pae mce cx8 apic - sep mtrr pge mca cmov " +
            "pat pse36 pn clflush - dts acpi mmx fxsr sse sse2 ss ht tm ia64 pbe").Split(' ');

        private readonly string className;

        /// <summary>
        /// Takes a WQL query; only the class after FROM matters here.
        /// </summary>
        public ManagementObjectSearcher(string queryString)
        {
            string[] words = queryString.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            className = words[Array.FindIndex(words, w => w.Equals("FROM", StringComparison.OrdinalIgnoreCase)) + 1];
        }

        public ManagementObjectCollection Get()
        {
            ManagementObjectCollection found = new ManagementObjectCollection();
            if (className.Equals("Win32_Processor", StringComparison.OrdinalIgnoreCase))
                found.Add(Processor());
            else if (className.Equals("Win32_DiskDrive", StringComparison.OrdinalIgnoreCase))
                found.AddRange(DiskDrives());
            return found;
        }

        /// <summary>
        /// ProcessorId is CPUID leaf 1 as Windows shows it: the feature bits of EDX, then the
        /// signature in EAX, rebuilt from the first processor's family, model, stepping and flags.
        /// </summary>
        private static ManagementObject Processor()
        {
            Dictionary<string, string> cpu = new Dictionary<string, string>();
            foreach (string line in File.ReadLines("/proc/cpuinfo").TakeWhile(l => l.Trim().Length > 0))
            {
                int colon = line.IndexOf(':');
                if (colon > 0) cpu[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }

            ManagementObject processor = new ManagementObject();
            string family, model, stepping, flags;
            uint f, m, s;
            if (cpu.TryGetValue("cpu family", out family) && uint.TryParse(family, out f)
                && cpu.TryGetValue("model", out model) && uint.TryParse(model, out m)
                && cpu.TryGetValue("stepping", out stepping) && uint.TryParse(stepping, out s)
                && cpu.TryGetValue("flags", out flags))
            {
                uint eax = s | (m & 0xF) << 4 | Math.Min(f, 15) << 8 | (m >> 4) << 16 | (f > 15 ? f - 15 : 0) << 20;
                uint edx = 0;
                string[] present = flags.Split(' ');
                for (int bit = 0; bit < edxFlags.Length; bit++)
                    if (Array.IndexOf(present, edxFlags[bit]) >= 0) edx |= 1u << bit;
                processor["ProcessorId"] = edx.ToString("X8") + eax.ToString("X8");
            }
            return processor;
        }

        /// <summary>
        /// One disk for each block device with a device behind it, in name order. Loop, zram and
        /// other virtual devices have none. The interface type is the device's bus, upper-cased.
        /// </summary>
        private static IEnumerable<ManagementObject> DiskDrives()
        {
            foreach (string block in Directory.GetDirectories("/sys/block").OrderBy(b => b, StringComparer.Ordinal))
            {
                string device = Path.Combine(block, "device");
                if (!Directory.Exists(device)) continue;

                ManagementObject disk = new ManagementObject();
                string bus = LinkTarget(Path.Combine(device, "subsystem"));
                if (bus != null) disk["InterfaceType"] = Path.GetFileName(bus).ToUpperInvariant();
                disk["Model"] = ReadValue(Path.Combine(device, "model"));
                disk["SerialNumber"] = ReadValue(Path.Combine(device, "serial")) ?? ReadValue(Path.Combine(block, "serial"));
                yield return disk;
            }
        }

        private static string ReadValue(string path)
        {
            return File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }

        [DllImport("libc", EntryPoint = "readlink")]
        private static extern IntPtr ReadLink(string path, byte[] buffer, IntPtr size);

        private static string LinkTarget(string path)
        {
            byte[] buffer = new byte[4096];
            long length = ReadLink(path, buffer, (IntPtr)buffer.Length).ToInt64();
            return length > 0 ? Encoding.UTF8.GetString(buffer, 0, (int)length) : null;
        }
    }
}
