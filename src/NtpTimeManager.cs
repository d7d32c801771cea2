/*
 * Keeps a network time clock. A background thread sends one SNTP request and blocks for the reply,
 * while a coroutine polls each frame until the thread clears threadRunning. The coroutine then
 * turns the reply's transmit timestamp into local time and sets ALLCheckOK. NTPDateTime advances
 * that time by the real time elapsed since the reply was read. Pausing or quitting stops the
 * request and stores PastTime in PlayerPrefs, and resuming starts a new request.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class NtpTimeManager : MonoBehaviour
{
    private DateTime ntpDate;
    private DateTime PrefsDate;

    private float rcvAppDate;

    private IPEndPoint ipAny;
    private UdpClient sock;
    private Thread thread;
    private byte[] rcvData;

    private volatile bool threadRunning;
    private volatile bool DontRequest;

    [HideInInspector] public bool ALLCheckOK;
    [SerializeField] private string NtpServer = "ntp.jst.mfeed.ad.jp";
    [SerializeField] private int NtpPort = 123;

    public DateTime NTPDateTime
    {
        // 현재 시간을 반환합니다.
        get
        {
            // Example: a reply read at realtime 5.0 s that gives 12:00:00 returns 12:00:03.5 at
            // realtime 8.5 s; before any reply it counts up from default(DateTime).
            return ntpDate.AddSeconds(Time.realtimeSinceStartup - rcvAppDate);
        }
    }
    public DateTime PastTime;

    public static NtpTimeManager Instance;
    private void Awake()
    {
        // Keeps the first instance across scene loads and destroys any later copy, so only one
        // instance runs the sync.
        if (Instance == null)
        {
            Instance = this; DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    private void Start()
    {
        SyncDate_Start();
    }
    private void OnApplicationQuit()
    {
        SyncDate_Close();
    }

    private void OnApplicationPause(bool bStatus)
    {
        if (bStatus)
        {
            SyncDate_Close();
        }
        else
        {
            SyncDate_Start();
        }
    }
    public void SyncDate_Start()
    {
        // Flags are reset before the thread starts so the new coroutine does not act on the
        // previous request's state.
        threadRunning = true;
        DontRequest = false;
        ALLCheckOK = false;

        thread = new Thread(Request);
        thread.Start();

        StartCoroutine("WaitForRequest");
    }
    public void SyncDate_Close()
    {
        ALLCheckOK = false;
        Save_TIME();
        StopCoroutine("WaitForRequest");
        if (thread != null) thread.Abort();
        if (sock != null) sock.Close();
    }
    private void Request()
    {
        //UdpClient를 생성한다.
        ipAny = new IPEndPoint(IPAddress.Any, 123);
        sock = new UdpClient();
        // A lost reply ends the wait after 10 s, as a failed send does.
        sock.Client.ReceiveTimeout = 10000;

        //NTP 메세지를 생성
        byte[] data = new byte[48];
        data[0] = 0xB; //0xB == 00001011 == version 1, Client

        //SNTP 서버에 요청을 보낸다.
        try
        {
            sock.Send(data, data.Length, NtpServer, NtpPort);

            //NTP 메세지 수신.
            rcvData = sock.Receive(ref ipAny);
        }
        catch(Exception e)
        {
            Debug.Log("ERROR [ "+this.GetType().FullName+" > "+MethodBase.GetCurrentMethod()+" ] " + e);
            // Tells the coroutine to close the socket and stop waiting, unless a retry has
            // started a newer request since.
            if (thread == Thread.CurrentThread) DontRequest = true;
            return;
        }


        // Only a successful receive clears this, which lets the coroutine go on to read rcvData.
        threadRunning = false;

    }

    IEnumerator WaitForRequest()
    {
        while (threadRunning)
        {
            if (DontRequest)
            {
                if (thread != null) thread.Abort();
                if (sock != null) sock.Close();
                yield break;
            }
            yield return 0;
        }

        try
        {


            // Taken when the coroutine reads the reply; NTPDateTime measures its elapsed offset
            // from here.
            rcvAppDate = Time.realtimeSinceStartup;

            //API이용. DateTime 인스턴스 생성, NTP기준시이므로 epoch로 설정
            ntpDate = new DateTime(1900, 1, 1);

            // Bytes 40–47 are the transmit timestamp: whole seconds since 1900, then a 32-bit
            // fraction, both big-endian, reversed here for a little-endian BitConverter. A
            // fraction of 0x80000000 adds about 0.5 s.
            double intPart = BitConverter.ToUInt32(new[] { rcvData[43], rcvData[42], rcvData[41], rcvData[40] }, 0);
            double fractPart = BitConverter.ToUInt32(new[] { rcvData[47], rcvData[46], rcvData[45], rcvData[44] }, 0);

            ntpDate = ntpDate.AddSeconds(intPart + fractPart / uint.MaxValue);

            //실제 시간 반영
            ntpDate = ntpDate.ToLocalTime();
            PastTime = Load_TIME();

        }

        catch (Exception e)
        {
            Debug.Log("ERROR WaitForRequest >> " + e);
            ALLCheckOK = false;
            yield break;
        }
        ALLCheckOK = true;

        Debug.Log("Fast PastTime >> " + PastTime);
        Debug.Log("Fast NTPDateTime >> " + NTPDateTime);
        Debug.Log("Fast NTPDateTime - PastTime >> " + (NTPDateTime - PastTime));

    }
    DateTime Load_TIME()
    {
        // With no saved value, PastTime falls back to the fresh server time; saving and parsing
        // both use the current culture's format.
        string _LastOpenTime = PlayerPrefs.GetString("Time.DateOfExit", ntpDate.ToString());

        return DateTime.Parse(_LastOpenTime);
    }
    void Save_TIME()
    {
        // A session that never had the server's time has no PastTime to keep.
        if (PastTime == default(DateTime)) return;
        PlayerPrefs.SetString("Time.DateOfExit", PastTime.ToString());
        PlayerPrefs.Save();
    }

}
