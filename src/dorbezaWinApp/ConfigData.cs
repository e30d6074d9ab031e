/*
 * Holds the server addresses the program shares through static fields. Constructing an instance
 * runs SetUrlPath with the "LOC" run type, which fills the four DNS address fields. A non-empty
 * CLT_DNSIP environment variable then replaces all four. UrlPathStr starts empty and is set
 * elsewhere from a server reply.
 */
using System;

namespace clt
{
    class ConfigData
    {
        public static String PRIVATEDNSIP1;
        public static String PRIVATEDNSIP2;
        public static String PUBLICDNSIP1;
        public static String PUBLICDNSIP2;
        private String UrlRunType = "LOC";

        public ConfigData()
        {
            SetUrlPath(UrlRunType);
        }

        public static String UrlPathStr = "";
        public static String UrlPhpPath = "/connect/";

        public void SetUrlPath(String Contype)
        {

            // The match ignores case and surrounding spaces, so " live" selects the second branch.
            // Any other run type leaves the four fields unchanged, which is null on first use.
            if (Contype.ToUpper().Trim().Equals("LOC"))
            {
                PRIVATEDNSIP1 = "172.20.2.224";
                PRIVATEDNSIP2 = "172.20.2.224";
                PUBLICDNSIP1 = "203.0.113.10";
                PUBLICDNSIP2 = "203.0.113.10";
            }
            else if (Contype.ToUpper().Trim().Equals("LIVE"))
            {
                PRIVATEDNSIP1 = "192.168.4.9";
                PRIVATEDNSIP2 = "192.168.4.54";
                PUBLICDNSIP1 = "203.0.113.20";  
                PUBLICDNSIP2 = "203.0.113.21"; 
            }

            String DnsIp = Environment.GetEnvironmentVariable("CLT_DNSIP");
            if (!String.IsNullOrEmpty(DnsIp))
            {
                PRIVATEDNSIP1 = PRIVATEDNSIP2 = PUBLICDNSIP1 = PUBLICDNSIP2 = DnsIp;
            }
        }

    }
}
