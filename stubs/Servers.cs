// Starts one of the server stand-ins in stubs/ and serves until the process is stopped:
//   mono Servers.exe state KEY1 KEY2 STATEKEY    the state server (StateServer.cs), UDP 127.0.0.1:8082
//   mono Servers.exe tds PORT SQLITEFILE         the SQL Server stand-in (TdsServer.cs), TCP 127.0.0.1:PORT
using System;
using System.Threading;

namespace Stubs
{
    public static class Servers
    {
        public static void Main(string[] args)
        {
            if (args[0] == "tds")
                TdsServer.Start(int.Parse(args[1]), args[2]);
            else
                StateServer.Start(args[1], args[2], args[3]);
            Console.WriteLine(args[0] + " stand-in listening on 127.0.0.1");
            Thread.Sleep(Timeout.Infinite);
        }

        // Runs work on a background thread that ends quietly when its socket is closed.
        internal static void Background(Action work)
        {
            new Thread(() => { try { work(); } catch (Exception) { } }) { IsBackground = true }.Start();
        }
    }
}
