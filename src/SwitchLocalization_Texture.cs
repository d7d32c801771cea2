/*
 * Sets the sprite of the UI Image on this object to match the selected language, on Start or
 * whenever switchTexture is called.
 */
using UnityEngine;

public class SwitchLocalization_Texture : MonoBehaviour {

    [SerializeField] private Sprite JapaneseSp;
    [SerializeField] private Sprite EnglishSp;
    [SerializeField] private Sprite CTraditionalSp;

    [SerializeField] private bool SetNativeSizeFlg = true;

	// Use this for initialization
	void Start () {
        switchTexture();
	}

    /// <summary>
    /// 選択中の言語に合わせてスプライトを切り替える
    /// </summary>
    public void switchTexture()
    {
        switch (LocalizationSetting.Instance.SelectLanguage) {

            case enumLanguage.Japanese:
                transform.GetComponent<UnityEngine.UI.Image>().sprite = JapaneseSp;
                break;

            case enumLanguage.English:
                transform.GetComponent<UnityEngine.UI.Image>().sprite = null != EnglishSp ? EnglishSp : JapaneseSp;
                break;

            case enumLanguage.ChineseTraditional:
                // A missing Traditional Chinese sprite falls back to the English field as it is,
                // even if that is null; a missing English sprite falls back to Japanese. Other
                // languages leave the sprite unchanged.
                transform.GetComponent<UnityEngine.UI.Image>().sprite = null != CTraditionalSp ? CTraditionalSp : EnglishSp;
                break;

        }

        // SetNativeSize resizes the Image to the chosen sprite's pixel size; clear the flag to
        // keep the layout size.
        if (SetNativeSizeFlg) {
            transform.GetComponent<UnityEngine.UI.Image>().SetNativeSize();
        }
	}

}
