using UnityEngine;
public static class TempHack
{
    public static void Register()
    {
        Program.Commands["hackgame"] = a =>
        {
            int n = int.Parse(a[0]);
            GlobalData.StageLevel = n;
            SingletonMB<PrefsManager>.Instance.Save_StageLevel(n);
            UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene");
            Program.Step();
        };
    }
}
