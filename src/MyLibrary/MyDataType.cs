/*
 * Project-wide depth offsets for stage objects and item icons, plus a static door-key counter that
 * keeps its value across scenes.
 */
using UnityEngine;

namespace MyLibrary {
    public class MyDataType : MonoBehaviour {


        // => ステージ上のオブジェクトに加算補正する数値
        public const int STAGE_OBJ_ZOOM_DEPTH = 50;
        public const int ITEM_ICON_ZOOM_DEPTH = 100;

        /// <summary>
        /// 鍵の数
        /// </summary>
        public static int _intDoorKeyNum = 0;

    }
}
