// Stands in for SocialConnector (anchan828/social-connector), the device's share sheet: logs the text and picture handed over.
using System.IO;

public class SocialConnector
{
    public static void Share(string text, string url, string textureUrl)
    {
        UnityEngine.Debug.Log("[SocialConnector] Share text=" + text + " url=" + url + " picture=" + textureUrl
            + (File.Exists(textureUrl) ? " (" + new FileInfo(textureUrl).Length + " bytes)" : " (missing)"));
    }
}
