/*
 * Reads the process command line once, in the constructor, into read-only switches. It records
 * whether to start the message-queue server, maximize the window or hide the legend. "/mq" takes a
 * following IP address or host name and an optional port. Switches are matched exactly and are
 * case-sensitive, and any other argument is ignored, including the program path at index 0.
 */
using System;
using System.Linq;

namespace PeldeVex.Classes
{
    public class CommandLineArgs
    {
        public bool StartMQ { get; private set; }
        public System.Net.IPAddress MQIp { get; private set; }
        public int? MQPort { get; private set; }
        public bool Maximize { get; private set; }
        public bool HideLegend { get; private set; }


        public CommandLineArgs()
        {
            var args = Environment.GetCommandLineArgs();
            // Declared outside the loop, but each "/mq" overwrites it, because TryParse sets it to
            // null on failure.
            System.Net.IPAddress ipAddress;

            for (int i = 0; i < args.Length; ++i)
            {
                string arg = args[i];
                switch (arg)
                {
                    case "/startserver":
                        StartMQ = true;
                        break;
                    case "/mq":
                        if (i + 1 < args.Length)
                        {
                            string parameterIP = args[i + 1];
                            // When parsing fails, ipAddress is already null, so a failed or empty
                            // DNS lookup means "/mq" and its value are ignored.
                            if (System.Net.IPAddress.TryParse(parameterIP, out ipAddress) == false)
                            {
                                // try DNS name
                                try
                                {
                                    // Only IPv4 results are taken. A host with only IPv6 addresses
                                    // gives null, and a lookup exception is swallowed.
                                    ipAddress = System.Net.Dns.GetHostAddresses(parameterIP).FirstOrDefault((x) => x.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                                }
                                catch (Exception)
                                { }
                            }

                            if (ipAddress != null)
                            {
                                MQIp = ipAddress;
                                // For "/mq host 5672" the index moves past both the host and the
                                // port, so neither is read as a switch.
                                ++i; // skip last read param;

                                // try to read port
                                if (i + 1 < args.Length)
                                {
                                    string parameterPort = args[i + 1];
                                    // A token after the address that is not an integer, such as
                                    // "/maximize", is not consumed and is handled as a switch on
                                    // the next pass.
                                    if (Int32.TryParse(parameterPort, out int port))
                                    {
                                        MQPort = port;
                                        ++i; // skip last read param
                                    }
                                }
                            }
                        }
                        break;
                    case "/maximize":
                        Maximize = true;
                        break;
                    case "/hidelegend":
                        HideLegend = true;
                        break;
                }
            }
        }
    }
}
