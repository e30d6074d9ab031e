// Stand-in for WMI (System.Management), which Mono ships empty: only what clt.systemInfo calls.
// Win32_DiskDrive lists each disk in /sys/block with its serial (SerialNumber);
// Win32_NetworkAdapterConfiguration each network interface, by ifindex as WMI lists by Index, with its hardware address (MacAddress).
// As in WMI, a value that a device lacks is null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private String queryString;

        public ManagementObjectSearcher(String queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            if (queryString.Contains("Win32_DiskDrive"))
            {
                return Read("/sys/block", "SerialNumber", "serial", "device/serial");
            }
            if (queryString.Contains("Win32_NetworkAdapterConfiguration"))
            {
                return Read("/sys/class/net", "MacAddress", "address");
            }
            // Other queries give an empty collection in this stub, unlike WMI, which throws
            // ManagementException for an unknown class.
            return new ManagementObjectCollection();
        }

        private static ManagementObjectCollection Read(String folder, String property, params String[] files)
        {
            ManagementObjectCollection found = new ManagementObjectCollection();
            foreach (String device in Directory.GetDirectories(folder).OrderBy(Index).ThenBy(name => name))
            {
                String file = files.Select(name => Path.Combine(device, name)).FirstOrDefault(File.Exists);
                String value = file == null ? "" : File.ReadAllText(file).Trim();
                if (property == "MacAddress")
                {
                    value = value.ToUpperInvariant();
                }

                // no serial, or no hardware address (empty, or all zeros as on the loopback)
                ManagementObject wmiObject = new ManagementObject();
                wmiObject.Properties[property] = value.Trim(':', '0') == "" ? null : value;
                found.Add(wmiObject);
            }
            return found;
        }

        private static int Index(String device)
        {
            String file = Path.Combine(device, "ifindex");
            return File.Exists(file) ? int.Parse(File.ReadAllText(file).Trim()) : 0;
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>
    {
    }

    public class ManagementObject : IDisposable
    {
        internal Dictionary<String, Object> Properties = new Dictionary<String, Object>();

        public Object this[String propertyName]
        {
            get { return GetPropertyValue(propertyName); }
        }

        public Object GetPropertyValue(String propertyName)
        {
            return Properties[propertyName];
        }

        /// <summary>
        /// Empty here, unlike WMI, which releases its object.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
