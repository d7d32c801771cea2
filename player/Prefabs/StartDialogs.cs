using UnityEngine;

/// <summary>The dialog of the start: Dialog_Error (no time from the NTP server), whose button retries the sync.</summary>
public static class StartDialogs
{
    public static void Register()
    {
        Make.Prefab("Dialog/Dialog_Error", () =>
        {
            var d = Make.Dialog<Dialog_Error>("Dialog_Error");
            var image = Make.Image(d.transform, "Image").transform;
            Make.Text(image, "Text", "通信エラー\n時刻を取得できませんでした。");
            Make.Button(image, "Btn_Retry", d, "Call_RetryNTPTime");
            return d.gameObject;
        });
    }
}
