// Stands in for SocialConnector (anchan828/social-connector), the device's share sheet: keeps and logs the text and picture handed over.
using System.IO;

public class SocialConnector
{
    /// <summary>Not the plug-in's: the last text and picture path handed over.</summary>
    public static string LastText, LastPicture;

    public static void Share(string text, string url, string textureUrl)
    {
        LastText = text;
        LastPicture = textureUrl;
        UnityEngine.Debug.Log("[SocialConnector] Share text=" + text + " url=" + url + " picture=" + textureUrl
            + (File.Exists(textureUrl) ? " (" + new FileInfo(textureUrl).Length + " bytes)" : " (missing)"));
    }
}
