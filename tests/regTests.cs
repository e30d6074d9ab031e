/*
 * Checks the request path end to end against a local PHP server on port 80 that serves the stubs
 * folder, with CLT_DNSIP pointed at the local host. The fixture starts the server once for the
 * class and kills it afterwards. Tests encrypt, send and decrypt with matching keys, look up the
 * server address with _setIp, and check that failures keep ConfigData.UrlPathStr or come back as
 * an encrypted error.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace clt
{
    // Starts the stand-ins of the DNS and application servers (php -S on port 80, as setConfigIP needs).
    public class ServerFixture : IDisposable
    {
        private Process server;

        public ServerFixture()
        {
            Environment.SetEnvironmentVariable("CLT_DNSIP", "127.0.0.1");
            // Climbs four folders from the build output to reach the stubs folder that php serves.
            String stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
            ProcessStartInfo start = new ProcessStartInfo("php", "-S 127.0.0.1:80 -t " + stubs);
            start.UseShellExecute = false;
            start.RedirectStandardError = true;
            server = Process.Start(start);
            // Polls up to 50 times, 100 ms apart (about five seconds). If port 80 never accepts,
            // the constructor still returns and the tests fail on their own requests.
            for (int tries = 0; tries < 50; tries++)
            {
                try
                {
                    new TcpClient("127.0.0.1", 80).Close();
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            server.Kill();
        }
    }

    public class regTests : IClassFixture<ServerFixture>
    {
        [Fact]
        public void EncryptXorsWithThePrefixedKeyAndGetResponseGivesTheTextBack()
        {
            reg regObj = new reg();
            String encrypted = "OSAoKjUhMWYlNzE3KTNjMSAuImQxOg5rLjwmcCI3Iy8xJw==";
            Assert.Equal(encrypted, regObj.encrypt("request longer than the key prefix", "k"));
            Assert.Equal("request longer than the key prefix", regObj.getResponse(encrypted, "k"));
        }

        [Fact]
        public void UrlEncodeTurnsOnlyPlusIntoPercent2B()
        {
            systemInfo sobj = new systemInfo();
            // Only '+' is escaped. '/' and '=' pass through, and empty input stays empty.
            Assert.Equal("a%2Bb/c==", sobj.UrlEncode("a+b/c=="));
            Assert.Equal("", sobj.UrlEncode(""));
        }

        [Fact]
        public void SendReachesTheApplicationServerWithTheMachineDetails()
        {
            reg regObj = new reg();
            String reply = regObj.getResponse(regObj.send(regObj.encrypt("balance of account 42", "secret")), "secret");
            systemInfo sobj = new systemInfo();
            Assert.Contains("REQUEST=balance of account 42\n", reply);
            Assert.Contains("HDSERIALNO=" + sobj.GetHDSerialNo() + "\n", reply);
            // The reply must carry both machine details, and MACADDRESS must be its last field.
            Assert.NotEqual("", sobj.GetHDSerialNo());
            Assert.NotEqual("", sobj.GetMACAddress());
            Assert.EndsWith("MACADDRESS=" + sobj.GetMACAddress(), reply);
        }

        [Fact]
        public void SetIpFindsTheApplicationServerOnBothNetworks()
        {
            foreach (String network in new String[] { "1", "0" })
            {
                // Cleared so the assert below shows that this call set the URL.
                ConfigData.UrlPathStr = "";
                Assert.True(new getRootpath()._setIp(network));
                Assert.Equal("http://127.0.0.1/connect/", ConfigData.UrlPathStr);
            }
        }

        [Fact]
        public void SetIpLeavesTheServerAsItWasWithoutAnAddress()
        {
            ConfigData.UrlPathStr = "http://127.0.0.2/connect/";
            // Nothing listens on port 9, so the lookup must fail.
            Environment.SetEnvironmentVariable("CLT_DNSIP", "127.0.0.1:9");
            try
            {
                Assert.False(new getRootpath()._setIp("1"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("CLT_DNSIP", "127.0.0.1");
            }
            // The URL set at the start must survive both the failed lookup and this call.
            new getRootpath().setConfigIP("127.0.0.3:80");
            Assert.Equal("http://127.0.0.2/connect/", ConfigData.UrlPathStr);
        }

        [Fact]
        public void SendGivesAnEncryptedErrorWithNoServer()
        {
            reg regObj = new reg();
            String request = regObj.encrypt("hello", "k");
            ConfigData.UrlPathStr = "http://127.0.0.1:9/connect/";
            // Even with no server, send returns text that decrypts with the request key to an
            // error message.
            Assert.StartsWith("HTTP_ERROR :: Exception raised!", regObj.getResponse(regObj.send(request), "k"));
        }
    }
}
