/*
 * Asks a lookup server which host to use and stores the answer in ConfigData.UrlPathStr. _setIp
 * constructs ConfigData so the static DNS fields are filled, then tries up to two lookup URLs from
 * getConfigDNSIP. Each is a form POST with a one-second timeout. The first reply that is non-empty
 * and free of "ERROR" goes to setConfigIP. setConfigIP accepts it only if it contains "$$$" and
 * keeps the text before the first colon as the host.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace clt
{
    class getRootpath
    {
        public Boolean _setIp(String postData) {
            // The constructor fills the static fields getConfigDNSIP reads. Without it the lookup
            // URL would be built from null and have no host.
            ConfigData ConObj = new ConfigData();
       
            

            String UrlType = "POST";
        
            // postData is sent as the publicnetwork field and also parsed as an integer to choose
            // the address pair, so it must be numeric. "0" selects the private pair and "1" the
            // public pair.
            String ParamStr = "brand=FA&state=DELHI&publicnetwork=" + postData;

            Boolean ConnStatus = false;

            // cnt runs 1 then 2, the Pkey values that getConfigDNSIP maps to the first and second
            // address.
            for (int cnt = 1; cnt < 3; cnt++)
            {
                try
                {
                    string urlValue = string.Empty;
                    // A non-numeric postData makes Int32.Parse throw FormatException here. The
                    // outer handler catches it and the loop moves to the next attempt.
                    HttpWebRequest member = (HttpWebRequest)WebRequest.Create(getConfigDNSIP(cnt, Int32.Parse(postData)));                   

                    try
                    {

                        member.Method = UrlType; //"POST";
                        member.Timeout = 1000;
                        member.ContentType = "application/x-www-form-urlencoded";

                        byte[] sentData = Encoding.UTF8.GetBytes(ParamStr);
                        member.ContentLength = sentData.Length;

                        using (Stream sendStream1 = member.GetRequestStream())
                        {
                            sendStream1.Write(sentData, 0, sentData.Length);
                            sendStream1.Close();
                        }

                        String ResponceWrite;

                        WebResponse member_response = member.GetResponse();
                        StreamReader member_reader = new StreamReader(member_response.GetResponseStream(), System.Text.Encoding.UTF8);
                        do
                        {
                            ResponceWrite = member_reader.ReadLine();
                            // A line containing "ERROR" in any case discards everything read so
                            // far and stops reading. urlValue is then empty, so this attempt
                            // counts as failed and the loop tries the next address.
                            if (ResponceWrite.ToUpper().Trim().Contains("ERROR"))
                            {
                                urlValue = "";

                                // ------------------------------------------------------------------------------ INVALID URL
                                 
                                break;
                            }
                            urlValue = urlValue + ResponceWrite;
                          
                        } while (!member_reader.EndOfStream);

                        // ConnStatus becomes true for any non-empty reply, including one that
                        // setConfigIP leaves unused because it lacks "$$$".
                        if (!urlValue.Trim().Equals(""))
                        {
                            ConnStatus = true;
                            setConfigIP(urlValue.Trim());
                            urlValue = "";

                            // ---------------------------------------------------------------------------------- VALID URL
                            break;
                        }
                        
                        

                    }
                    catch (ArgumentException ae)
                    {

                        // An ArgumentException ends the whole method at once. The second address
                        // is not tried, and the result is false.
                        ae.StackTrace.ToString();                        
                        return ConnStatus;

                        // -------------------------------------------------------------------- ARGUMENT EXCEPTION
             
                    }


                }
                catch (Exception ex)
                {
                    // Other exceptions, such as a timeout or a refused connection, skip to the
                    // next address.
                    ex.StackTrace.ToString();
                    continue;

                    // -------------------------------------------------- NOT CONNECTED

                }


             }
            // The result is false when both attempts fail.
            return ConnStatus;
           
        }

        public string getConfigDNSIP(int Pkey, int PostKey) {
            
            String IpAddr = "";
            if(PostKey == 0)
            {
                if (Pkey == 1)
                {
                    IpAddr = "http://" + ConfigData.PRIVATEDNSIP1;
                }
                else if (Pkey == 2)
                {
                    IpAddr = "http://" + ConfigData.PRIVATEDNSIP2;
                }

            }else if(PostKey == 1)
            {
                if (Pkey == 1)
                {
                    IpAddr = "http://" + ConfigData.PUBLICDNSIP1;
                }
                else if (Pkey == 2)
                {
                    IpAddr = "http://" + ConfigData.PUBLICDNSIP2;
                }

            }

            IpAddr = IpAddr + "/dnspos/getserverip.php";
            return IpAddr;
        }

        public void setConfigIP(String ConnIP)
        {
            String[] ConnStr;
            if (!ConnIP.Contains("$$$"))
            {
                return;
            }
            ConnStr = System.Text.RegularExpressions.Regex.Split(ConnIP.Trim(), ":");

            ConfigData.UrlPathStr = "http://" + ConnStr[0] + ConfigData.UrlPhpPath;

        }

    }
}
