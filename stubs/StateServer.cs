// Stand-in for the state server, which commands the machines it serves and is not on these machines.
// It listens on UDP 127.0.0.1:8082, the port that Net.SCNET asks, decrypts each query with the
// project's own Des.DesLock, drops its 30 random letters and expects this machine's address, as
// SCNET.GetLocalIP finds it, followed by the host number. It answers, encrypted the same way, that
// address + the state key given on its command line + its own current time. A query that does not
// carry that address gets no answer.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Des;
using Net;

namespace Stubs
{
    public static class StateServer
    {
        public static UdpClient Start(string key1, string key2, string stateKey)
        {
            var des = new DesLock(key1, key2);
            var thisMachine = new SCNET(key1, key2, "127.0.0.1");
            thisMachine.GetLocalIP();
            string ip = thisMachine.ClientSetIP;
            var encode = new UnicodeEncoding();
            var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 8082));
            Servers.Background(() =>
            {
                while (true)
                {
                    var sender = new IPEndPoint(IPAddress.Any, 0);
                    byte[] query = udp.Receive(ref sender);
                    string text;
                    try
                    {
                        text = des.DecryptDES(encode.GetString(query)).Substring(30);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (!text.StartsWith(ip))
                        continue;
                    Console.WriteLine("host " + text.Substring(ip.Length) + ": " + stateKey);
                    byte[] answer = encode.GetBytes(des.EncryptDES(ip + stateKey + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    udp.Send(answer, answer.Length, sender);
                }
            });
            return udp;
        }
    }
}
