using System;
using System.Management;

namespace Dongle
{
    /// <summary>
    /// Reads the processor id and the first hard disk's interface type, model and serial through
    /// WMI. A value that WMI does not give comes back as an empty string.
    /// </summary>
    class GetInfo
    {
        public string GetCPUId()
        {
            foreach (ManagementObject processor in new ManagementObjectSearcher("SELECT ProcessorId FROM Win32_Processor").Get())
                return Convert.ToString(processor["ProcessorId"]);
            return string.Empty;
        }

        public void GetHWInfo(out string type, out string model, out string serial)
        {
            type = model = serial = string.Empty;
            foreach (ManagementObject disk in new ManagementObjectSearcher("SELECT InterfaceType, Model, SerialNumber FROM Win32_DiskDrive").Get())
            {
                type = Convert.ToString(disk["InterfaceType"]);
                model = Convert.ToString(disk["Model"]);
                serial = Convert.ToString(disk["SerialNumber"]);
                break;
            }
        }
    }
}
