// Stand-in for WMI (System.Management), which Mono ships empty: only what clt.systemInfo calls.
// Win32_DiskDrive finds each disk in /sys/block that has a serial (SerialNumber);
// Win32_NetworkAdapterConfiguration each network interface that has a hardware address (MacAddress).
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
            return new ManagementObjectCollection();
        }

        private static ManagementObjectCollection Read(String folder, String property, params String[] files)
        {
            ManagementObjectCollection found = new ManagementObjectCollection();
            foreach (String device in Directory.GetDirectories(folder).OrderBy(name => name))
            {
                String file = files.Select(name => Path.Combine(device, name)).FirstOrDefault(File.Exists);
                String value = file == null ? "" : File.ReadAllText(file).Trim();
                if (property == "MacAddress")
                {
                    value = value.ToUpperInvariant();
                }

                // no serial, or no hardware address (empty, or all zeros as on the loopback)
                if (value.Trim(':', '0') != "")
                {
                    ManagementObject wmiObject = new ManagementObject();
                    wmiObject.Properties[property] = value;
                    found.Add(wmiObject);
                }
            }
            return found;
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

        public void Dispose()
        {
        }
    }
}
