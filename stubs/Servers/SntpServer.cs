// Stands in for the NTP server that NtpTimeManager asks (ntp.jst.mfeed.ad.jp): SNTP on a free UDP port of 127.0.0.1,
// which the init scene gives NtpTimeManager. It answers with the player's clock: this machine's time when the player
// started plus the simulated time since, so that `wait` moves it on as it moves the game. The save folder keeps how far
// that clock is ahead of the machine's, and the next run goes on from there. The player starts it unless --no-ntp;
// `ntp on|off` starts and stops it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class SntpServer
{
    static UdpClient udp;
    /// <summary>The loopback port it listens on, chosen free at the start and kept across `ntp off`/`ntp on`.</summary>
    public static int Port { get; private set; }
    /// <summary>The player's clock when the simulated time was 0.</summary>
    static DateTime start;
    static string AheadFile => Path.Combine(UnityEngine.Application.persistentDataPath, "clock-ahead.txt");

    static DateTime Now => start.AddSeconds(UnityEngine.Time.realtimeSinceStartup);

    public static void Register()
    {
        using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0))) Port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        start = DateTime.UtcNow.AddSeconds(File.Exists(AheadFile) ? double.Parse(File.ReadAllText(AheadFile), System.Globalization.CultureInfo.InvariantCulture) : 0);
        Program.OnExit.Add(() => File.WriteAllText(AheadFile, (Now - DateTime.UtcNow).TotalSeconds.ToString("R", System.Globalization.CultureInfo.InvariantCulture)));
        if (!Program.Flag("no-ntp")) Program.OnStart.Add(Start);
        Program.OnExit.Add(Stop);
        Program.Commands["ntp"] = a => { if (a[0] == "on") Start(); else Stop(); Console.WriteLine("ntp server " + a[0]); };
    }

    public static void Start()
    {
        if (udp != null) return;
        UdpClient u;
        try { u = udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, Port)); }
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
                    var now = (Now - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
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
