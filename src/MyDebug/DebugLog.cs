/*
 * Debug-only logging helpers that keep their state in MyLibDebug. Lines are collected in ListData,
 * text blocks are framed with a timestamped header, DataExport_Text writes lines to a file, and
 * console messages are colored with rich-text tags. Every method carries Conditional attributes,
 * so call sites and their arguments vanish from builds where neither DEVELOPMENT_BUILD nor
 * UNITY_EDITOR is defined. ViewLogFlg switches the formatted output off, and FileOverride decides
 * whether the file is truncated or appended.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

namespace MyDebug
{
    public static class DebugLog {

        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void AddLogData(string mSt)
        {
            // The list is created on demand, so adding works even after ListData has been set to
            // null.
            if (null == MyLibDebug.ListData) {
                MyLibDebug.ListData = new List<string>();
            }

            MyLibDebug.ListData.Add(mSt);
        }

        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void ClearLogData()
        {
            if (null != MyLibDebug.ListData) {
                MyLibDebug.ListData.Clear();
            }
        }

        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void Push_OutputLogData()
        {
            MyLibDebug.ListData.Clear();
        }

        /// <summary>
        /// Log出力用のテキストを組み立てる
        /// </summary>
        /// <param name="TextData"></param>
        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        private static void SetText_DebugLog(string[] TextData)
        {
            // Nothing is built while view logging is switched off in MyLibDebug.
            if (!MyLibDebug.ViewLogFlg) { return; }

            string mpath;
            string mFileName = "DebugLog.txt";
            List<string> data = new List<string>();

            // The file lives under Application.persistentDataPath, the per-app folder that stays
            // writable on each platform.
            mpath = Application.persistentDataPath + "/" + mFileName;

            data.Add("====== DebugLog Day&Time[ " + DateTime.Now.ToString() + " ] ======");
            foreach (string EachText in TextData) {
                data.Add(EachText);
            }
            // The footer has as many '=' characters as the header line is long, so both frame the
            // block at the same width. The two empty lines after it separate this block from the
            // next.
            data.Add(new string('=', data[0].Length));
            data.Add(string.Empty);
            data.Add(string.Empty);
        }

        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        private static void DataExport_Text(string mpath, string[] Data)
        {
            // The second argument is append mode. While FileOverride is false the file is
            // truncated; the flag is then set, so every later export in the session appends.
            StreamWriter sw = new StreamWriter(mpath, MyLibDebug.FileOverride, System.Text.Encoding.GetEncoding("UTF-8"));
            if (!MyLibDebug.FileOverride) { MyLibDebug.FileOverride = true; }

            // 文字を１行下げてくれる
            foreach (string eachText in Data) {
                sw.WriteLine(eachText);
            }
            // ここまで
            sw.Close();
        }

        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        private static void OutputDebagLog(string mColor, object mObj)
        {
            if (!MyLibDebug.ViewLogFlg) { return; }

            System.Text.StringBuilder ViewText = new System.Text.StringBuilder();
            ViewText.Append("<color=");
            ViewText.Append(mColor);
            ViewText.Append(">");
            // mObj must be non-null because ToString is called on it. For example, color "red" and
            // text "hit" give "<color=red>hit</color>", which the Unity console shows in red.
            ViewText.Append(mObj.ToString());
            ViewText.Append("</color>");

            UnityEngine.Debug.Log(ViewText.ToString());
        }

        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void OutputLogFile(string[] st)
        {
        }

        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void OutputLogFile(string st)
        {
        }

        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void White(this System.Object t)
        {
        }

        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void Red(this System.Object t) {
        }

        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void Green(this System.Object t)
        {
        }

        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void Yellow(this System.Object t)
        {
        }

        [System.Diagnostics.Conditional("DEVELOPMENT_BUILD"), System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void Blue(this System.Object t)
        {
        }

    }
}
