/*
 * Queries a server over UDP and uses its encrypted reply to set the machine's clock and a run
 * state. The constructor stores the DES keys and the server address. GetLocalIP must fill ClientIP
 * before SendKey builds its request and before receive strips the IP prefix from the reply.
 * SendKey opens a fresh connected UdpClient and sends the query; receive reads from that same
 * client and endpoint, so it only works after a successful SendKey. The reply holds an 8-character
 * code, mapped to RunStation 1 to 3, followed by a date-time passed to readtime.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Des;
namespace Net
{
    public class SCNET
    {
        #region socket
        const int port = 8082;//消息询问端口
        const int timeout = 3000;//等待回应的毫秒数
        private string ServerIP;//IP
        private UdpClient udpClient = null;
        private IPAddress ipAddress;
        private IPEndPoint ipEndPoint;
        private string ServerKey;
        private string ClientIP;//IP
        private string ReturnServerKey;
        private UnicodeEncoding encode;//转码
        private DesLock desLock;
        protected string[] VodKey;
        /// <summary>
        /// 对方设置的ip
        /// </summary>
        public string ClientSetIP
        {
            get { return ClientIP; }
        }
        public string RKey
        {
            get { return ReturnServerKey; }
        }
        /// <summary>
        /// 获取本地ip
        /// </summary>
        public void GetLocalIP()
        {
            try
            {
                IPAddress[] addressList = Dns.GetHostAddresses(Dns.GetHostName());
                // Keeps the last IPv4 address found; if there is none, ClientIP keeps its previous
                // value.
                foreach (IPAddress address in addressList)
                {
                    if (address.AddressFamily.Equals(AddressFamily.InterNetwork))
                        ClientIP = address.ToString();
                }
            }
            catch 
            {
                ClientIP = "";
            }
        }
        #endregion

        /// <summary>
        /// Counts empty datagrams in receive; the loop allows tries 0 through 100, so at most 101
        /// reads.
        /// </summary>
        private int tries = 0;
        //时间定义
        public struct SystemTime
        {
            public short wYear;
            public short wMonth;
            public short wDayOfWeek;
            public short wDay;
            public short wHour;
            public short wMinute;
            public short wSecond;
            public short wMilliseconds;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int SetLocalTime(ref SystemTime lpSystemTime);  //本地时间赋值

        /// <summary>
        /// 连续机socket
        /// </summary>
        /// <param name="key1">密钥1</param>
        /// <param name="key2">密钥2</param>
        /// <param name="sip">服务器ip</param>
        public SCNET(string key1, string key2, string sip)
        {
            desLock = new DesLock(key1, key2);//密钥
            
            ServerIP =sip;

            encode = new UnicodeEncoding();//转码
            // Index i of this array maps to RunStation i + 1 when the reply code equals that
            // entry.
            VodKey = new string[] { "00000001", "10000000", "20000000" };
            RunStation = 0;
        }
        /// <summary>
        /// 发送询问包(等待回应模式)
        /// </summary>
        /// <param name="key">电脑主机编号</param>
        /// <returns></returns>
        public bool SendKey(int key)
        {
            // ServerIP must parse as an IP address; parsing runs before the try, so its exception
            // reaches the caller instead of returning false.
            ipAddress = IPAddress.Parse(ServerIP);
            bool sent;
            try
            {
                ipEndPoint = new IPEndPoint(ipAddress, port);//指定服务器IPEndPoint主机地址和端口号
                // Each query gets a new socket, so receive only reads replies to the latest send.
                if (udpClient != null)
                    udpClient.Close();//关闭上次询问的连接
                udpClient = new UdpClient();
                // Lets receive's blocking Receive fail after 3000 ms, which lands in its catch and
                // sets RunStation to 0.
                udpClient.Client.ReceiveTimeout = timeout;//服务器不回应时, receive 不会一直等
                udpClient.Connect(ipEndPoint);//建立UDP连接
                /*
                 * 发送数据,首先需要将字符串转为字节数组存储
                 * 二进制字节流(加密) 电脑编号+IP
                 * */
                byte[] sStream = encode.GetBytes( desLock.EncryptDES(desLock.Randstr(30)+ClientIP + key.ToString()));
                udpClient.Send(sStream, sStream.Length);
                sent = true;
            }
            catch 
            {
                sent = false;
            }

            return sent;
        }
        public int RunStation;
        /// <summary>
        /// 接收 问询包(等待回应模式)
        /// </summary>
        public void receive()
        {
            ReturnServerKey = "";
            tries = 0;
            while(ReturnServerKey == "" && tries <= 100)
            {
                try
                {
                    // The connected client delivers only datagrams from ipEndPoint; a timeout or
                    // socket error throws.
                    byte[] rStream = udpClient.Receive(ref ipEndPoint); //按照UDP连接IPEndPoint接收数据
                    ServerKey = encode.GetString(rStream);

                    if (ServerKey.Length > 0)
                    {
                        // Drops as many leading characters as ClientIP has, e.g. ClientIP +
                        // "10000000" + a date-time leaves "10000000" + the date-time.
                        ReturnServerKey = desLock.DecryptDES(ServerKey).Remove(0,ClientIP.Length);
                        // Everything after the first 8 characters must parse as a date-time, or
                        // the catch sets RunStation to 0.
                        DateTime serverTime =Convert.ToDateTime( ReturnServerKey.Substring(8, ReturnServerKey.Length - 8));
                        readtime(serverTime);

                        // Cut to the code only after the date-time is read, since readtime needs
                        // the longer text.
                        ReturnServerKey = ReturnServerKey.Substring(0, 8);                        
                        if (ReturnServerKey == VodKey[0])
                        {
                            RunStation = 1;
                        }
                        else if (ReturnServerKey == VodKey[1])
                        {
                            RunStation = 2;
                        }
                        else if (ReturnServerKey == VodKey[2])
                        {
                            RunStation = 3;
                        }
                        // If the code matches no VodKey entry, RunStation keeps its previous
                        // value.
                        return;
                    }
                    tries++;
                }
                catch
                {
                    RunStation = 0;
                    return;
                }
            }            
        }
        public void readtime(DateTime nowtime)
        {
            // wDayOfWeek and wMilliseconds stay 0, and the return value of SetLocalTime is
            // ignored.
            SystemTime systime = new SystemTime();
            systime.wDay = Convert.ToInt16(nowtime.Day);//天
            systime.wHour = Convert.ToInt16(nowtime.Hour);//时
            systime.wYear = Convert.ToInt16(nowtime.Year);//年
            systime.wMinute = Convert.ToInt16(nowtime.Minute);//分
            systime.wMonth = Convert.ToInt16(nowtime.Month);//月
            systime.wSecond = Convert.ToInt16(nowtime.Second);//秒
            SetLocalTime(ref systime);
        }

    }
}
