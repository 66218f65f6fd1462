using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Net;
using Stubs;
using Xunit;

// Both tests use UDP port 8082 on 127.0.0.1, so they stay in one class, which xunit runs in turn.
public class SCNETTests
{
    private const string Key1 = "vodkey01", Key2 = "vodkey02";

    private static SCNET Ask()
    {
        var net = new SCNET(Key1, Key2, "127.0.0.1");
        net.GetLocalIP();
        // 5 is the host number that the state server prints with its answer.
        Assert.True(net.SendKey(5));
        net.receive();
        return net;
    }

    [Fact]
    public void ReceiveTakesTheRunStateThatTheServerHandsOut()
    {
        // Disposing the client frees port 8082 for the other tests.
        using (StateServer.Start(Key1, Key2, "10000000"))
        {
            SCNET net = Ask();
            Assert.Equal(2, net.RunStation);
            Assert.Equal("10000000", net.RKey);
        }
    }

    [Fact]
    public void WithNothingListeningRunStationStaysZero()
    {
        Assert.Equal(0, Ask().RunStation);
    }

    [Fact]
    public void ReceiveGivesUpWhenTheServerNeverAnswers()
    {
        // Holds port 8082 without ever answering, so receive must give up on its own, within 15
        // seconds.
        using (new UdpClient(new IPEndPoint(IPAddress.Loopback, 8082)))
        {
            Task<SCNET> asking = Task.Run(() => Ask());
            Assert.True(asking.Wait(15000));
            Assert.Equal(0, asking.Result.RunStation);
        }
    }
}
