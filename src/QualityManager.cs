/*
 * Turns vertical sync off on Awake so the 30 fps targetFrameRate takes effect, because Unity
 * ignores that target while vSyncCount is non-zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QualityManager : MonoBehaviour {

    void Awake()
    {
        // ２回目以降に呼ばれることはないのでReset値ではなしAwakeメソッド
        SetQuality();
    }

    public void SetQuality()
    {
        
        // V-Sync強制OFF デフォは１
        QualitySettings.vSyncCount = 0;

        Application.targetFrameRate = 30;
        
    }


}
