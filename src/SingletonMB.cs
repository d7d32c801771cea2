/*
 * Generic base for one-per-type MonoBehaviour singletons. Instance finds the object lazily and
 * caches it, and Awake runs the subclass hook before CheckInstance makes the object persistent and
 * destroys later duplicates. The statics are separate for each T.
 */
using UnityEngine;

public class SingletonMB<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;
    private static bool FastSettingFlg = false;


    protected static bool DontDestroyFlg = true;

	public static T Instance
	{ get {
			if (instance == null) {
                instance = (T)FindObjectOfType(typeof(T));
				if (instance == null) {
					instance = null;
					Debug.Log (typeof(T) + "インスタンス無いぞ…(´・ω・`)" );
				}
			}
			return instance;
		}
	}

    void Awake()
    {
        OverrideAwake();
        CheckInstance();
    }

    void OnDestroy()
    {
        // While DontDestroyFlg is set, the cached instance survives this object's destruction.
        // Otherwise it is cleared, so the next Instance call searches again.
        if (DontDestroyFlg) { return; }

        instance = null;
    }

    // 個々のシングルトンで異なる設定をしたかったので
    protected virtual void OverrideAwake()
    {
    }

    protected bool CheckInstance()
    {
        if (DontDestroyFlg) {
            DontDestroyOnLoad(this.gameObject);
        }

        if (null == instance) {
            instance = (T)FindObjectOfType(typeof(T));
            return true;
        } else if (DontDestroyFlg && instance != this) {
            Destroy(this.gameObject);
        }

        return false;
    }
}
