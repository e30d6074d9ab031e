/*
 * A COM-visible class that posts caller data to the configured server. The constructor first
 * resolves the server host through getRootpath using the public lookup addresses. It then collects
 * machine details from systemInfo into a fixed form-field prefix. send adds the key last given to
 * encrypt and the caller's data, posts them to ServiceRequest.php and returns the raw reply. On
 * failure, send returns an error message passed through encrypt. encrypt and getResponse apply the
 * same byte-wise XOR with a prefixed key, so getResponse undoes encrypt for the same key.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Net.Sockets;
using System.Management;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace clt
{
    [ProgId("clt.reg")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class reg
    {
        private String HDserialNO = String.Empty;
        private String IPAddress = String.Empty;
        private String AppNameVer = String.Empty;
        private String Ostype = String.Empty;
        private String machineName = String.Empty;
        private String MacAddress = String.Empty;
        private systemInfo sobj;
        private String commonData = "";
        private String encryptuserKey = "";

        public reg() {
            getRootpath grootObj = new getRootpath();
            // If the lookup fails, UrlPathStr stays empty and send posts to the bare relative name
            // "ServiceRequest.php". WebRequest.Create rejects that name, and send returns its
            // error string.
            grootObj._setIp("1");


            this.sobj = new systemInfo();
            IPAddress = sobj.GetLocalIPAddress();
            HDserialNO = sobj.GetHDSerialNo();
            AppNameVer = sobj.appNameVersion();
            Ostype = sobj.GetOstype();
            machineName = sobj.GetMachineName();
            MacAddress = sobj.GetMACAddress();
            // The prefix has the form "APPNAME=clt&APPVER=0.001&HDSERIALNO=…&SYSIP=…". None of
            // these values are URL-encoded.
            commonData = AppNameVer + "&HDSERIALNO=" + HDserialNO + "&SYSIP="+IPAddress + "&OSTYPE="+Ostype + "&MACHINENAME="+machineName + "&MACADDRESS="+MacAddress;
            
            
        }

        public String send(String encryptData)
        {
            String UrlAdd = "ServiceRequest.php";
            // Only '+' is percent-encoded, becoming %2B. Base64 text can contain '+', which a form
            // decoder would otherwise read as a space.
            encryptData = sobj.UrlEncode(encryptData);
            // encryptuserKey is the key from the most recent encrypt call on this instance and
            // stays empty until encrypt is called. Callers therefore run encrypt before send.
            encryptData = commonData + "&QEKEY=" + encryptuserKey + "&ENCRYPT=" + encryptData;
          
            String Url1 = ConfigData.UrlPathStr + UrlAdd;

            String urlValue = string.Empty;

            try
            {
            
                HttpWebRequest member = (HttpWebRequest)WebRequest.Create(Url1);                   


                member.Method = "POST";
                // The timeout is 100 seconds, far longer than the one-second lookup timeout in
                // getRootpath.
                member.Timeout = 100000;
                member.ContentType = "application/x-www-form-urlencoded";
                byte[] sentData = Encoding.UTF8.GetBytes(encryptData);
                member.ContentLength = sentData.Length;
             

                using (Stream sendStream1 = member.GetRequestStream())
                {

                    sendStream1.Write(sentData, 0, sentData.Length);
                    sendStream1.Close();

                }

              

                WebResponse member_response = member.GetResponse();
                Stream ResStream = member_response.GetResponseStream();
                using (StreamReader member_reader = new StreamReader(ResStream, System.Text.Encoding.UTF8))
                {
                    Char[] buffer = new char[256];
                    // The reply is read in chunks of up to 256 characters until Read returns 0 at
                    // end of stream.
                    int count = member_reader.Read(buffer, 0, buffer.Length);
                    while (count > 0)
                    {
                        String outputData = new String(buffer, 0, count);
                        urlValue = urlValue + outputData;
                        count = member_reader.Read(buffer, 0, buffer.Length);
                    }


                }


            


            }
            catch (ArgumentException ae)
            {
                                
                urlValue = String.Format("HTTP_ERROR :: The second HttpWebRequest object has raised an Argument Exception as 'Connection' Property is set to 'Close' :: {0}", ae.Message);
                // The error text is encrypted with the current key, so the caller can decode it
                // with getResponse like a normal reply.
                urlValue = this.encrypt(urlValue, encryptuserKey);
                

            }

            catch (Exception asException)
            {
                urlValue = String.Format("HTTP_ERROR :: Exception raised! :: {0}", asException.Message);
                // Catches every other failure, such as a timeout or an unreachable host, and
                // returns it in the same encrypted error form.
                urlValue = this.encrypt(urlValue, encryptuserKey);
            }

            return urlValue;
        }

        /// <summary>
        /// As a side effect, encrypt stores key for later send calls. Each UTF-8 byte of text is
        /// XORed with the prefixed key's character at index i modulo the key length, and the result
        /// is Base64-encoded. The cast to Byte keeps the low 8 bits, so only each key character's
        /// low byte has any effect.
        /// </summary>
        public String encrypt(String text, String key)
        {

            encryptuserKey = key;
            key = "KEY_PREFIX_PLACEHOLDER" + key ;
            var bytes = Encoding.UTF8.GetBytes(text);
            byte[] encr = new byte[bytes.Length];


            for (int i = 0; i < bytes.Length; i++)
            {
                encr[i] = (Byte)(bytes[i] ^ key[i % key.Length]);

            }

            String enr = Convert.ToBase64String(encr);

            return enr;

           
            
        }


        /// <summary>
        /// Reverses encrypt: Base64-decode, XOR with the same prefixed key, then decode as UTF-8.
        /// Unlike encrypt, it does not store the key, and non-Base64 input throws FormatException.
        /// </summary>
        public String getResponse(String text, String key)
        {
            key = "KEY_PREFIX_PLACEHOLDER" + key;

            var bytes = Convert.FromBase64String(text);
            byte[] decr = new byte[bytes.Length];

            for (int i = 0; i < bytes.Length; i++)
            {
                decr[i] = (Byte)(bytes[i] ^ key[i % key.Length]);
            }




            String inputStr = Encoding.UTF8.GetString(decr);

        
            return inputStr;

        }


    }
}
