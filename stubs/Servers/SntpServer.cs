// Stands in for the NTP server that NtpTimeManager asks (ntp.jst.mfeed.ad.jp): SNTP on UDP 127.0.0.1:123,
// answering with this machine's clock. The player starts it unless --no-ntp; `ntp on|off` starts and stops it.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class SntpServer
{
    static UdpClient udp;

    public static void Register()
    {
        if (!Program.Flag("no-ntp")) Program.OnStart.Add(Start);
        Program.OnExit.Add(Stop);
        Program.Commands["ntp"] = a => { if (a[0] == "on") Start(); else Stop(); Console.WriteLine("ntp server " + a[0]); };
    }

    public static void Start()
    {
        if (udp != null) return;
        UdpClient u;
        try { u = udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 123)); }
        catch (SocketException e) { Console.WriteLine("ntp server not started: " + e.Message); return; }
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    u.Receive(ref from);
                    var reply = new byte[48];
                    reply[0] = 0x1C;   // no leap warning, version 3, mode 4 (server)
                    reply[1] = 1;      // stratum 1
                    var now = (DateTime.UtcNow - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                    Stamp(reply, 32, now);   // receive time
                    Stamp(reply, 40, now);   // transmit time
                    u.Send(reply, reply.Length, from);
                }
            }
            catch (SocketException) { }   // closed by Stop
            catch (ObjectDisposedException) { }
        }) { IsBackground = true }.Start();
    }

    public static void Stop()
    {
        udp?.Close();
        udp = null;
    }

    /// <summary>An NTP timestamp: seconds since 1900 as 32.32 fixed point, big-endian.</summary>
    static void Stamp(byte[] b, int at, double seconds)
    {
        ulong v = (ulong)(seconds * 4294967296.0);
        for (int i = 7; i >= 0; i--, v >>= 8) b[at + i] = (byte)v;
    }
}
