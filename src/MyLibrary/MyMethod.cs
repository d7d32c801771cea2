/*
 * Static helpers for Unity objects and numbers. They instantiate prefabs or Resources assets under
 * a parent, load audio clips, set NGUI sprite depth and alpha tweens, destroy GameObject
 * properties by reflection, and do rounding and GCD arithmetic. Every instantiation overload
 * funnels through setParrent, so its parenting rules apply to all of them. Overloads without scale
 * and position use Vector3.one and Vector3.zero.
 */
using UnityEngine;
using System.Linq;
using System.Reflection;

namespace MyLibrary
{
    /// <summary>
    /// 自作スクリプトに使ってあげたい関数フォルダ
    /// </summary>
    public class MyMethod : MonoBehaviour {

        public static double ToHalfAdjust(double dValue, int iDigits)
        {

            // Rounds half away from zero at iDigits decimals by scaling, nudging 0.5 toward the
            // sign and truncating. For example, 1.25 with 1 digit gives floor(12.5+0.5)=13, so
            // 1.3, and -1.25 gives ceiling(-13)=-13, so -1.3. Zero takes the second branch and
            // stays 0.
            double mval = System.Math.Pow(10, iDigits);
            return dValue > 0 ? System.Math.Floor(dValue * mval + 0.5) / mval : System.Math.Ceiling(dValue * mval - 0.5) / mval;

        }

        #region ====================> Object配置

        // ===========================================================
        // ---> 生み出したオブジェクトを各親に登録するメソッド、表示深度に数値調整

        /// <summary>
        /// ---> 　オブジェクト生成。その瞬間1回のみ初期化のために生成を想定 be.生成減速のための1回のみの処理
        /// </summary>
        public static void _ObjectInstanceStart(GameObject goInstObj, Transform ParentTransform, Vector3 v3Scale, Vector3 v3Pos)
        {
			// The clone starts unparented, then setParrent attaches it and overwrites its local
			// scale and position. Clearing goInstance only drops this local reference; the object
			// stays in the scene.
			GameObject goInstance = Object.Instantiate(goInstObj);
			setParrent(ref goInstance, ref ParentTransform, v3Scale, v3Pos);
			goInstance = null;
        }

        /// <summary>
        /// ---> 　オブジェクト生成。その瞬間1回のみ初期化のために生成を想定 be.生成減速のための1回のみの処理
        /// </summary>
        public static void _ObjectInstanceStart(GameObject goInstObj, Transform ParentTransform)
        {
			GameObject goInstance = Object.Instantiate(goInstObj);
			setParrent(ref goInstance, ref ParentTransform, Vector3.one, Vector3.zero);
			goInstance = null;
        }

        /// <summary>
        /// ---> 　オブジェクト生成。生成した対応オブジェクトを返す。
        /// </summary>
        public static GameObject _ObjectInstanceStartRetrun(GameObject goInstObj, Transform ParentTransform, Vector3 v3Scale, Vector3 v3Pos)
        {
			GameObject goInstance = Object.Instantiate(goInstObj);
			setParrent(ref goInstance, ref ParentTransform, v3Scale, v3Pos);

			return goInstance;
        }

        /// <summary>
        /// ---> 　オブジェクト生成。生成した対応オブジェクトを返す。
        /// </summary>
        public static GameObject _ObjectInstanceStartRetrun(GameObject goInstObj, Transform ParentTransform)
        {
			GameObject goInstance = Object.Instantiate(goInstObj);
			setParrent(ref goInstance, ref ParentTransform, Vector3.one, Vector3.zero);

			return goInstance;
        }

        /// <summary>
        /// ResourcesLoaedにPathがあるかどうか調べて返す
        /// </summary>
        /// <param name="ResLoadPath"></param>
        /// <returns></returns>
        static private bool Check_ResourcesFilePath(string ResLoadPath)
        {
            return true;
        }


        /// <summary>
        /// ---> 　オブジェクト生成。その瞬間1回のみ初期化のために生成を想定 be.生成減速のための1回のみの処理
        /// </summary>
        public static void _ObjectInstanceStart(string ResLoadName, Transform ParentTransform, Vector3 v3Scale, Vector3 v3Pos)
        {
            // Instantiation happens only when Check_ResourcesFilePath accepts the name; in that
            // case the Return overloads give null.
            if (!Check_ResourcesFilePath(ResLoadName)) { return; }
			// The name is a path inside a Resources folder without extension. The copy is cast
			// with as, so only a prefab asset yields a GameObject.
			GameObject goInstObj = Object.Instantiate(Resources.Load(ResLoadName)) as GameObject;
			setParrent(ref goInstObj, ref ParentTransform, v3Scale, v3Pos);
			goInstObj = null;
        }
        /// <summary>
        /// ---> Resource上のファイル名からオブジェクト生成
        /// </summary>
        public static void _ObjectInstanceStart(string ResLoadName, Transform ParentTransform)
        {
            if (!Check_ResourcesFilePath(ResLoadName)) { return; }

			GameObject goInstObj = Object.Instantiate(Resources.Load(ResLoadName)) as GameObject;
			setParrent(ref goInstObj, ref ParentTransform, Vector3.one, Vector3.zero);
			goInstObj = null;
        }

        /// <summary>
        /// ---> 　オブジェクト生成。生成した対応オブジェクトを返す。
        /// </summary>
        public static GameObject _ObjectInstanceStartRetrun(string ResLoadName, Transform ParentTransform, Vector3 v3Scale, Vector3 v3Pos)
        {
            if (!Check_ResourcesFilePath(ResLoadName)) { return null; }

			GameObject goInstObj = Object.Instantiate(Resources.Load(ResLoadName)) as GameObject;
			setParrent(ref goInstObj, ref ParentTransform, v3Scale, v3Pos);

			return goInstObj;
        }

        /// <summary>
        /// ---> 　オブジェクト生成。生成した対応オブジェクトを返す。
        /// </summary>
        public static GameObject _ObjectInstanceStartRetrun(string ResLoadName, Transform ParentTransform)
        {
            if (!Check_ResourcesFilePath(ResLoadName)) { return null; }
			
			GameObject goInstObj = Object.Instantiate(Resources.Load(ResLoadName)) as GameObject;
			setParrent(ref goInstObj, ref ParentTransform, Vector3.one, Vector3.zero);

			return goInstObj;
        }

        /// <summary>
        /// AudioClipファイルのロード
        /// </summary>
        /// <param name="AudioName">Audio/以下のファイル名</param>
        public static AudioClip _AudioClipLoadRetrun(string AudioName)
        {
			// AudioName is resolved under an Audio folder inside Resources; for example "jump"
			// loads "Audio/jump". A missing clip or an asset of another type gives null.
			return Resources.Load ("Audio/" + AudioName) as AudioClip;
        }

        public static void setParrent(ref GameObject goChild, ref GameObject goParrent, Vector3 v3Scale, Vector3 v3Pos)
        {
			// Assigning parent keeps the child's world pose, so its world rotation is unchanged.
			// The next two lines then replace scale and position with values local to the parent.
			goChild.transform.parent = goParrent.transform;
			goChild.transform.localScale = v3Scale;
			goChild.transform.localPosition = v3Pos;
        }

        public static void setParrent(ref GameObject goChild, ref Transform TfParrent, Vector3 v3Scale, Vector3 v3Pos)
        {
			goChild.transform.parent = TfParrent;
			goChild.transform.localScale = v3Scale;
			goChild.transform.localPosition = v3Pos;
        }

        /// <summary>
        /// GameObj内にある、UIDepthを引数値へ更新する
        /// </summary>
        /// <param name="goObject"></param>
        /// <param name="intDepth"></param>
        public static void _setDepth(ref GameObject goObject, int intDepth)
        {
			// Objects without a UISprite are left untouched. Only this object's sprite changes,
			// not the sprites of its children.
			if (null != goObject.GetComponent<UISprite> ()) {
				goObject.GetComponent<UISprite> ().depth = intDepth;
			}
        }

        /// <summary>
        /// _UIシステム用
        /// </summary>
        public static void _setGbm(ref GameObject goTargetObj, string strFuncName, string strArgument = "", int intArgument = 0, bool arrFlg = false, bool DoNotUseflags = false)
        {
            if(null == strFuncName) { return; }
        }

        #endregion

        #region ====================> なにか良さげなメソッドを作る >> クラスの変数Disposeとか
        /// <summary>
        /// TargetClass内にある、Class変数を自動で見つけて終了処理 を『Dispose』 を引数の変数分 行う
        /// --Instantiate されている変数限定--
        /// </summary>
        /// <param name="TargetClass">Instates 対象クラス</param>
        /// <param name="PropertyName">nullを引数に入れれば、見つけたクラス変数に自動終了処理</param>
        public static void _InstantiateObjectSDestroy<T>(ref T TargetClass, params string[] PropertyName)
        {
            // GetProperties without binding flags returns only public properties, so fields are
            // never touched.
            System.Reflection.PropertyInfo[] mPropertyInfo = TargetClass.GetType().GetProperties();

            // With no names given, every public GameObject property holding a value is destroyed.
            // For example, a property Panel referencing a scene object is destroyed at the end of
            // the frame and set to null if it has a setter.
            if (0 == PropertyName.Length)  {
                foreach (PropertyInfo eachInfo in mPropertyInfo) {
                    // 値があるかどうか
                    if (null != eachInfo.GetValue(TargetClass, null)) {

                        // GameObject型かどうか
                        if (typeof(GameObject) == eachInfo.PropertyType && null != eachInfo) {
                            // Destroy 行う
                            Object.Destroy(eachInfo.GetValue(TargetClass, null) as GameObject);
                            // Only a GameObject property with a setter is cleared.
                            if (eachInfo.CanWrite) eachInfo.SetValue(TargetClass, null, null);
                        }
                    }
                }
            }
            else {
                // With names given, each name is matched case-sensitively against the property
                // list. Unknown names and properties of other types are skipped.
                foreach (var eachEntries in PropertyName) {
                    foreach (System.Reflection.PropertyInfo eachInfo in mPropertyInfo) {
                        if (eachInfo.Name == eachEntries) {
                            // 値があるかどうか
                            if (null != eachInfo.GetValue(TargetClass, null)) {

                                // GameObject型かどうか
                                if (typeof(GameObject) == eachInfo.PropertyType && null != eachInfo) {
                                    // Destroy 行う
                                    Object.Destroy(eachInfo.GetValue(TargetClass, null) as GameObject);
                                    if (eachInfo.CanWrite) eachInfo.SetValue(TargetClass, null, null);
                                }
                            }
                            // The scan for this name stops at its first match, whether or not that
                            // property was destroyed.
                            break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 最大公約数 を 求める
        /// </summary>
        /// <param name="DataA">数値</param>
        /// <param name="DataB">数値</param>
        public static float GreatestCommonDivisor(float DataA, float DataB)
        {
            // Swapping first makes DataA the larger value. For example, 12 and 18 become 18 and
            // 12; then 18%12=6 and 12%6=0, so 6 is returned.
            if (DataA < DataB) {
                float temp = DataA;
                DataA = DataB;
                DataB = temp;
            }
            // A zero DataB would give a NaN remainder, which never equals 0; GCD(a, 0) is a.
            if (0 == DataB) return DataA;
            float mod;
            // Uses floating-point remainders, so non-integer inputs work too; for example, 1.5 and
            // 0.5 give 0.5.
            while ((mod = DataA % DataB) != 0) {
                DataA = DataB;
                DataB = mod;
            }
            return DataB;
        }

        /// <summary>
        /// TweenAlpha　ゲーム起動中、１回のみ使用を想定
        /// これ以上の処理は汎用不可の育成失敗メソッド
        /// </summary>
        /// <param name="TalgetObj">Aplpaを適用させるObj</param>
        /// <param name="fDtime">時間</param>
        /// <param name="fFrom">初め値</param>
        /// <param name="fTo">値の対象をどこまで</param>
        public static void _setTweenAlpha(ref GameObject TalgetObj, float fDtime = 1f, float fFrom = 1f, float fTo = 0f)
        {
            // An existing TweenAlpha is reused, so repeated calls restart one tween instead of
            // adding more components.
            TweenAlpha mTw = TalgetObj.GetComponent<TweenAlpha>();
            if (null == mTw) {
                TalgetObj.AddComponent<TweenAlpha>();
                mTw = TalgetObj.GetComponent<TweenAlpha>();
            }
            // The tween is rewound before its range, one-shot style and duration are set and it
            // plays from fFrom toward fTo. The defaults fade from 1 to 0 over one second.
            mTw.ResetToBeginning();
            mTw.from = fFrom;
            mTw.to = fTo;
            mTw.style = UITweener.Style.Once;
            mTw.duration = fDtime;
            mTw.Play();

        }

        // 小数点以下指定桁数で切り捨て
        public static float FloatRoundDown(float fValue, int iDigits)
        {
            // Floor drops the extra digits toward negative infinity. For example, 1.239 with 2
            // digits gives floor(123.9)=123, so 1.23, while -1.231 gives floor(-123.1)=-124, so
            // -1.24.
            var mval = System.Math.Pow(10, iDigits);
            return (float)(System.Math.Floor(fValue * mval) / mval);
        }

        public static void _setLocalRotate(ref GameObject goObj, Vector3 v3Rotate)
        {
            // Assigns transform.rotation, the world rotation, from Euler angles in degrees, so the
            // parent's rotation is not added.
            goObj.transform.rotation = Quaternion.Euler(v3Rotate);
        }

        #endregion
    }
}
