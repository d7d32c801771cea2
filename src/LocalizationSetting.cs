/*
 * Keeps the chosen language on an object that is kept across scene loads; the last one to wake
 * becomes Instance.
 */
using UnityEngine;

/// <summary>
/// 選択中の言語.
/// </summary>
public class LocalizationSetting : MonoBehaviour
{
    public static LocalizationSetting Instance;
    public enumLanguage SelectLanguage = enumLanguage.Japanese;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
