/*
 * Static state shared by the MyDebug helpers: the collected log lines, the append switch for the
 * log file, the view switch and the measurement start time.
 */
using UnityEngine;

using System.Collections.Generic;
using MyDebug;

public class MyLibDebug : MonoBehaviour {

    public static bool FileOverride = false;

    public static bool ViewLogFlg = true;

    // ログファイルを記録するList
    public static List<string> ListData = new List<string>();

    // Time計測用
    public static System.DateTime D_time;

    void OnDrawGizmos()
    {
        GUI.TextArea(new Rect(0, 180, 400, 400), "RMC_URLScheme");
    }
}
