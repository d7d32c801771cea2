using UnityEngine;

public class EndAnimeTarget : MonoBehaviour
{
    public GameObject TargetObj;    //実行するオブジェクト
    public string stFunctionName;   //メソッド名
    /// <summary>
    /// When true, this object is destroyed right after it sends its message.
    /// </summary>
    public bool blDestroyFlg = true;

    /// <summary>
    /// 初期化関数
    /// </summary>
    /// <param name="mTargetObj"> 実行するオブジェクト </param>
    /// <param name="mFunctionName"> メソッド名 </param>
    public void SetData(GameObject mTargetObj, string mFunctionName)
    {
        // Lets code that spawns this object set the receiver at runtime instead of in the
        // inspector.
        this.TargetObj = mTargetObj;
        this.stFunctionName = mFunctionName;
    }

    /// <summary>
    /// 実行する関数
    /// </summary>
    public void EndEvent_Play()
    {
        this.TargetObj.SendMessage(this.stFunctionName);

        /// 最後に自身の削除
        if (blDestroyFlg)
        {   //削除フラグが立っている場合のみ削除する
            Destroy(this.gameObject);
        }
    }

    public void EndEvent_SetString(string EndEvent)
    {
        // Sends the event's own string instead of stFunctionName, so one component can end with
        // different methods.
        this.TargetObj.SendMessage(EndEvent);

        /// 最後に自身の削除
        if (blDestroyFlg)
        {   //削除フラグが立っている場合のみ削除する
            Destroy(this.gameObject);
        }
    }
}
