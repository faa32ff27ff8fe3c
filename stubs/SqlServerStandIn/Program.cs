// Stands in for Microsoft SQL Server (Express), instance SQLEXPRESS, for this project's own tests and
// runs: speaks TDS on 127.0.0.1 to Mono's System.Data.SqlClient, answers the SQL Server Browser on
// UDP 1434, and lets MariaDB (reached with MySqlConnector) do all storing and querying.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SqlServerStandIn
{
    static class Program
    {
        public static int Port = 14330;
        public static int BrowserPort = 1434;
        public static string MariaDbHost = "127.0.0.1";
        public static int MariaDbPort = 3407;
        public static string AdminUser = "root";
        public static string AdminPassword = "";
        public static bool Trace;

        static int Main(string[] args)
        {
            Port = Setting(args, "--port", "SQLSTANDIN_PORT", Port);
            BrowserPort = Setting(args, "--browser-port", "SQLSTANDIN_BROWSER_PORT", BrowserPort);
            MariaDbPort = Setting(args, "--mariadb-port", "MARIADB_PORT", MariaDbPort);
            AdminUser = Setting(args, "--admin-user", "MARIADB_ADMIN_USER", AdminUser);
            AdminPassword = Setting(args, "--admin-password", "MARIADB_ADMIN_PASSWORD", AdminPassword);
            Trace = Setting(args, "--trace", "SQLSTANDIN_TRACE", "") != "";

            StartBrowser(IPAddress.Loopback);
            if (Socket.OSSupportsIPv6)
                StartBrowser(IPAddress.IPv6Loopback);
            // Only the IPv4 loopback is listened on, so clients on other hosts or on ::1 cannot
            // connect over TDS. SQL Server listens on the addresses it is configured for.
            var listener = new TcpListener(IPAddress.Loopback, Port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in: TDS on 127.0.0.1:" + Port + ", browser on UDP " + BrowserPort +
                              ", MariaDB at " + MariaDbHost + ":" + MariaDbPort);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                new Thread(() => new Session(client).Run()) { IsBackground = true }.Start();
            }
        }

        static int Setting(string[] args, string name, string env, int fallback)
        {
            return int.Parse(Setting(args, name, env, fallback.ToString()));
        }

        static string Setting(string[] args, string name, string env, string fallback)
        {
            for (int i = 0; i < args.Length; i++)
                if (args[i] == name)
                    return i + 1 < args.Length ? args[i + 1] : "1";
            return Environment.GetEnvironmentVariable(env) ?? fallback;
        }

        // SQL Server Browser (SSRP): CLNT_UCAST_INST (0x04, instance name) is answered with
        // SVR_RESP (0x05, length, "ServerName;..;InstanceName;SQLEXPRESS;..;tcp;<port>;;").
        static void StartBrowser(IPAddress address)
        {
            UdpClient udp;
            try { udp = new UdpClient(new IPEndPoint(address, BrowserPort)); }
            catch (SocketException e)
            {
                Console.WriteLine("browser on " + address + " not started: " + e.Message);
                return;
            }
            Task.Run(() =>
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] req;
                    try { req = udp.Receive(ref from); }
                    catch (SocketException) { continue; }
                    if (req.Length == 0 || (req[0] != 0x02 && req[0] != 0x03 && req[0] != 0x04))
                        continue;
                    if (req[0] == 0x04)
                    {
                        string instance = Encoding.ASCII.GetString(req, 1, req.Length - 1).TrimEnd('\0');
                        if (!instance.Equals("SQLEXPRESS", StringComparison.OrdinalIgnoreCase))
                            continue;
                    }
                    // The reply is always this one fixed instance, with a set version string and
                    // only a tcp entry, whatever request type arrived. Request types other than
                    // 0x02, 0x03 and 0x04 get no answer at all.
                    string text = "ServerName;" + Environment.MachineName + ";InstanceName;SQLEXPRESS;IsClustered;No;" +
                                  "Version;11.0.2100.60;tcp;" + Port + ";;";
                    byte[] body = Encoding.ASCII.GetBytes(text);
                    byte[] resp = new byte[3 + body.Length];
                    resp[0] = 0x05;
                    resp[1] = (byte)body.Length;
                    resp[2] = (byte)(body.Length >> 8);
                    body.CopyTo(resp, 3);
                    if (Trace)
                        Console.WriteLine("browser: request " + req[0] + " from " + from);
                    udp.Send(resp, resp.Length, from);
                }
            });
        }
    }
}
