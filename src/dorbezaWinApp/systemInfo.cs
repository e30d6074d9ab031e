/*
 * Collects machine identifiers for the form prefix built in reg. The disk serial and MAC address
 * come from WMI queries, the machine name from the environment and the OS family from
 * Environment.OSVersion. It also reports the first IPv4 address of the host and a fixed app name
 * and version. UrlEncode percent-encodes only the '+' character.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Management;

namespace clt
{
    class systemInfo
    {
       
       public String GetHDSerialNo()
        {

            // This placeholder is returned when no drive is listed. With several drives each one
            // overwrites the value, so the last drive's serial wins, and a null serial keeps the
            // earlier value.
            String HDserialNO = "HDserialNo";
            ManagementObjectSearcher serSearch = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
            foreach (ManagementObject wmi_HD in serSearch.Get())
            {
                HDserialNO = (wmi_HD.GetPropertyValue("SerialNumber") ?? HDserialNO).ToString();
            }

            return HDserialNO;
        }

        public String appNameVersion()
        {

            String AppName = "clt";
            String AppVersion = "0.001";

            return "APPNAME="+AppName+"&APPVER="+AppVersion;

        }

        public String GetMACAddress()
        {
            // Passing only a class name makes the searcher select every instance of that class.
            ManagementObjectSearcher mos = new ManagementObjectSearcher("Win32_NetworkAdapterConfiguration");

            ManagementObjectCollection moc = mos.Get();

            string mac = string.Empty;

            foreach (ManagementObject mo in moc)
            {

                // Only the first adapter that reports a MAC is kept; adapters with a null
                // MacAddress leave mac empty and the search goes on.
                if (mac == string.Empty)
                {
                    mac = (mo["MacAddress"] ?? string.Empty).ToString();
                }
                // Every adapter object is disposed, including those after the MAC was found.
                mo.Dispose();
            }

            // Example: "AA:BB:CC:DD:EE:FF" becomes "AABBCCDDEEFF". If no adapter reports a MAC,
            // the result is an empty string.
            mac = mac.Replace(":", "");
            return mac;
        }

        public String GetMachineName() {

            // The result is null if COMPUTERNAME is not set.
            string stringComputerName = System.Environment.GetEnvironmentVariable("COMPUTERNAME");


            return stringComputerName;
}

        public String GetOstype() {
            String Os = "Other";
            System.OperatingSystem osInfo = System.Environment.OSVersion;


            // Every branch assigns Os, so the initial "Other" is never returned. Any platform
            // reporting Unix is labelled "Linux".
            switch (osInfo.Platform)
            {
                case System.PlatformID.Win32NT:
                case System.PlatformID.Win32S:
                case System.PlatformID.Win32Windows:
                case System.PlatformID.WinCE:
                    Os = "Windows";
                    break;
                case System.PlatformID.Unix:
                    Os = "Linux";
                    break;
                case System.PlatformID.MacOSX:
                    Os = "MAC";
                    break;
                default:
                    Os = "NOT FOUND";
                    break;
            }
            
            return Os;
        }

         public String GetLocalIPAddress()
        {
            IPHostEntry host;
            // Resolves the machine's own host name and returns the first IPv4 address in resolver
            // order. It returns "IP BLANK" when only IPv6 addresses, or none, are listed.
            host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
            return "IP BLANK";
        }

         public String UrlEncode(String value)
         {
             // Example: "a+b" becomes "a%2Bb", and null or empty input gives an empty string.
             const String unreservedChars = "+";


             if (String.IsNullOrEmpty(value))
                 return String.Empty;

             var sb = new StringBuilder();

             foreach (char symbol in value)
             {
                 if (unreservedChars.IndexOf(symbol) == -1)
                     sb.Append(symbol);
                 else
                     sb.AppendFormat("%{0:X2}", (int)symbol);
             }
             return sb.ToString();
         }
    }
}
