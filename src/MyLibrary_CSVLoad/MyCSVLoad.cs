/*
 * Turns comma- or tab-separated text, from a TextAsset or a Resources path, into a string[,] grid.
 * The grid has one row per non-empty line and a column count fixed by the first line. Other
 * helpers replace or split on marker characters in cell text, and find the first row or column
 * whose cell equals a search string, returning -1 when none does.
 */
using UnityEngine;
using System;

namespace MyLibrary_CSVLoad {
    /// <summary>
    /// CSVを引数に入れれば2元配列に加工する
    /// </summary>
    public class MyCSVLoad : MonoBehaviour {


        /// <summary>
        /// 2元配列化メソッド
        /// <string,string> => <キー、値>
        /// </summary>
        public static string[,] CSVLoad(TextAsset CsvText, bool FastRetuSkipFlg, bool DebugFlg = false)
        {
            return SplitCsvGrid(CsvText);
        }

        /// <summary>
        /// 2元配列化メソッド
        /// <string,string> => <キー、値>
        /// </summary>
        public static string[,] CSVLoad(string CsvFilePath, bool FastRetuSkipFlg, bool DebugFlg = false)
        {

            // CsvFilePath is a Resources path without extension. Dropping the reference and
            // calling UnloadUnusedAssets after splitting lets Unity free the TextAsset, since the
            // grid holds its own strings.
            TextAsset MyCsvDataFile = Resources.Load(CsvFilePath) as TextAsset;

            string[,] grid = SplitCsvGrid(MyCsvDataFile);

            MyCsvDataFile = null;

            Resources.UnloadUnusedAssets();

            return grid;
        }

        /// <summary>
        /// コンソールデバック
        /// </summary>
        /// <param name="m_fileName"></param>
        /// <param name="m_grid"></param>
        public static void CSVLoad_ConsoleViewDebug(string m_fileName, string[,] m_grid)
        {
            // Logs every cell as its own console entry, row by row, between start and end markers
            // and the file name.
            Debug.Log(string.Empty);
            Debug.Log("************ CSVLoadData_START *************");
            Debug.Log("[[[ fileName : " + m_fileName + " ]]]");
            //コンソールに出力
            for (int y = 0; y < m_grid.GetLength(0); y++)
            {
                for (int x = 0; x < m_grid.GetLength(1); x++)
                {
                    Debug.Log("grid[" + y + "][" + x + "]" + m_grid[y, x]);
                }
            }
            Debug.Log("************ CSVLoadData_END *************");
            Debug.Log(string.Empty);
        }

        /// <summary>
        /// CSVText_配列化
        /// </summary>
        /// <param name="textFile"></param>
        /// <returns></returns>
        static private string[,] SplitCsvGrid(TextAsset textFile)
        {
            // TAB または、","を探す
            char SearchChar;

            // TextAssetを文字列にする
            string text = textFile.ToString();
            // Splitting on both \r and \n with empty entries removed handles LF and CRLF alike and
            // drops blank lines, so row indexes count only non-empty lines.
            string[] lines = text.Split(new string[] { "\r", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);

            // The text needs at least one non-empty line, because lines[0] is read below.
            int m_split_count = 0;

            // 一行目からそれを高速に探す
            if (0 <= lines[0].IndexOf("\t")) {
                // A tab anywhere in the first line makes the whole text tab-separated; otherwise
                // commas are used. Quotes get no special treatment, so a comma inside quotes still
                // splits the cell.
                SearchChar = '\t';
            }
            else {
                SearchChar = ',';
            }

            // 項目数の検出。CSVファイルの１行目を調べて項目数を検出
            m_split_count = lines[0].Split(new char[] {SearchChar}).Length;

            // リターンで返す２次配列を宣言
            string[,] grid = new string[lines.Length, m_split_count];

            // 配列に格納
            for (int y = 0; y < lines.Length; y++) {
                // Rows shorter than the first line leave their remaining cells null. For example,
                // header "id,name,size" with row "1,cat" gives grid[1,2] == null.
                string[] s = lines[y].Split(new char[] {SearchChar});
                // Cells past the first line's count have no column and are dropped.
                for (int x = 0; x < s.Length && x < m_split_count; x++) {
                    grid[y, x] = s[x];
                }
            }

            return grid;
        }

        #region ====================> 表記方法で対応する文字置換

        /// <summary>
        /// Text表記で指定する改行コード(@ → \n)置き換えを行う
        /// </summary>
        /// <param name="stText">"@"をつけたら改行コードにするの表記対応</param>
        /// <param name="TargetText">改行コードに置き換える文字</param>
        public static string _TextReplacement(string stText, char TargetText = '@')
        {
            string mstText = string.Empty;
            if (string.Empty != stText) {
                // Every occurrence of the marker becomes a newline, so "Hello@World" becomes
                // "Hello\nWorld". Empty input returns an empty string.
                mstText = stText.Replace(TargetText, '\n');
            }
            return mstText;
        }

        /// <summary>
        /// Text表記で指定する文章を分ける
        /// </summary>
        /// <param name="stText">"#"で指定分割</param>
        public static string[] _TextSplit(string stText, char TargetText = '#')
        {
            string[] mstTextArray = new string[0];
            // Without the marker, or on empty input, the text comes back as a one-element array.
            // Empty pieces are kept, so "A#B#" gives "A", "B" and "".
            if (string.Empty != stText && -1 != stText.IndexOf(TargetText)) {
                mstTextArray = stText.Split(TargetText);
            }
            else {
                mstTextArray = new string[] { stText };
            }
            return mstTextArray;
        }

        #endregion

        #region ====================> 検索して探し所を取得(Index値返す)

        /// <summary>
        /// 文字列を格納した配列を調べ、一致する文字列が見つかった行を返す。/何行目か
        /// </summary>
        /// <param name="m_TargetText">検索される行の数だけ繰り返す</param>
        /// <param name="m_SearchText">検索する配列を指定する代わりに文言を指定する</param>
        /// <returns>存在しなかった場合は-1が返る</returns>
        public static int _SearchGyou_ReturnIndex(string[,] m_TargetText, int m_SearchRetuIndex, string m_SearchText)
        {
            int mvalue = -1;
            for (int n = 0; n < m_TargetText.GetLength(0); n++)
            {
                // Compares by string value down column m_SearchRetuIndex and returns the first
                // matching row. A null search text matches null cells left by short rows. A column
                // index outside the grid throws IndexOutOfRangeException.
                if( m_SearchText == m_TargetText[n, m_SearchRetuIndex]  )
                {
                    mvalue = n;
                    break;
                }
            }
            return mvalue;
        }

        /// <summary>
        /// 文字列を格納した配列を調べ、一致する文字列が見つかった行を返す。/何行目か
        /// </summary>
        /// <param name="m_TargetText">検索される配列だけ繰り返す</param>
        /// <param name="m_SearchText">検索する配列を指定する代わりに文言を指定する</param>
        /// <returns>存在しなかった場合は-1が返る</returns>
        public static int _SearchRetu_ReturnIndex(string[,] m_TargetText, int m_SearchGyouIndex, string m_SearchText)
        {
            int mvalue = -1;
            for (int n = 0; n < m_TargetText.GetLength(1); n++)
            {
                // The same search runs across the columns of row m_SearchGyouIndex and returns the
                // first matching column.
                if (m_SearchText == m_TargetText[m_SearchGyouIndex, n])
                {
                    mvalue = n;
                    break;
                }
            }
            return mvalue;
        }

        #endregion

    }
}
