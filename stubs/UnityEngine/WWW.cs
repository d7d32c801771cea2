// Part of the plain stand-in of the Unity engine: WWW, a real HTTP GET (or file read) run on a background thread.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// http(s):// is fetched with HttpWebRequest; file:// reads the file; jar:file://…!/assets/name reads
    /// Application.streamingAssetsPath/name. error is null on success, else a message (a non-2xx status included).
    /// </summary>
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        volatile bool done;
        readonly ManualResetEventSlim finished = new ManualResetEventSlim();
        byte[] data;
        string errorText;
        HttpWebRequest request;

        public WWW(string url)
        {
            this.url = url;
            string jarFolder = Application.streamingAssetsPath;   // read on the calling thread
            new Thread(() => Fetch(jarFolder)) { IsBackground = true, Name = "WWW " + url }.Start();
        }

        public string url { get; }
        /// <summary>Waits at most one frame's real time for the request, so simulated time does not outrun it.</summary>
        public bool isDone => finished.Wait((int)(Engine.FrameTime * 1000));
        public override bool keepWaiting => !isDone;
        public string error => done ? errorText : null;
        public byte[] bytes => done && data != null ? data : new byte[0];
        public string text
        {
            get
            {
                var b = bytes;
                int bom = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, bom, b.Length - bom);
            }
        }

        void Fetch(string jarFolder)
        {
            try
            {
                if (url.StartsWith("jar:file://"))
                {
                    int bang = url.IndexOf("!/assets/", StringComparison.Ordinal);
                    if (bang < 0) throw new IOException("Bad jar URL " + url);
                    data = File.ReadAllBytes(Path.Combine(jarFolder, Uri.UnescapeDataString(url.Substring(bang + 9))));
                }
                else if (url.StartsWith("file://"))
                    data = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring(7)));
                else
                {
                    request = (HttpWebRequest)WebRequest.Create(url);
                    request.Timeout = request.ReadWriteTimeout = 60000;
                    using (var response = (HttpWebResponse)request.GetResponse())
                        data = ReadAll(response);
                }
            }
            catch (WebException e) when (e.Response is HttpWebResponse r)
            {
                errorText = (int)r.StatusCode + " " + r.StatusDescription;   // before ReadAll disposes the response
                try { data = ReadAll(r); } catch (Exception) { }
            }
            catch (Exception e) { errorText = e.Message; }
            finally { done = true; finished.Set(); }
        }

        static byte[] ReadAll(WebResponse response)
        {
            using (response)
            using (var s = response.GetResponseStream())
            using (var m = new MemoryStream())
            {
                s.CopyTo(m);
                return m.ToArray();
            }
        }

        public void Dispose() { if (!done) request?.Abort(); }
    }
}
