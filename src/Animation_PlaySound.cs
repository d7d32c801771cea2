/*
 * Bridges animation events to sound and callbacks: PlaySE plays a named clip through AudioManager,
 * and AnimationEnd forwards to a method set in the Inspector on another GameObject.
 */
using UnityEngine;

/// <summary>
/// Animation内のアニメーションイベントからSE_Playメソッドを呼ぶために作成したスクリプト
/// SE_Playメソッドからは、指定したSEを鳴らす
/// </summary>
public class Animation_PlaySound : MonoBehaviour {
    [SerializeField]
    private string Default_SEname = null;//アニメーションイベント内から呼ばれる初期設定SEの名前
    [SerializeField]
    private GameObject AmEnd_CallTarget;//アニメーションが終了した時、呼び出す先のGameObject
    [SerializeField]
    private string AmEnd_Function;//アニメーションが終了した時、呼び出すメソッド

    /// <summary>
    /// 引数のSEを鳴らす。引数の通知名が無い場合は初期設定された名称を参照して鳴らす
    /// SoundBaseは使わない事に決定
    /// </summary>
    /// <param name="SE_Name"></param>
    public void PlaySE(string SE_Name)
    {
        if (Application.isPlaying) //実行中以外、SEを鳴らさない
        {
            // Only the empty string switches to the default; a null name is passed on unchanged.
            if (string.Empty == SE_Name)
            {
                SE_Name = Default_SEname;
            }

            SingletonMB<AudioManager>.Instance._Play(SE_Name);
        }
    }
    
    /// <summary>
    /// アニメーションが終了した時呼ぶ
    /// </summary>
    public void AnimationEnd()
    {
        // SendMessage looks the method up by name on every component of the target.
        AmEnd_CallTarget.SendMessage(AmEnd_Function);
    }
}
