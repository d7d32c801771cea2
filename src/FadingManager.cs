using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 全画面フェード.
/// FadeOut covers the screen and FadeIn uncovers it over the given seconds; then the named method
/// is sent to the given object.
/// </summary>
public class FadingManager : SingletonMB<FadingManager>
{
	[SerializeField]
	private Image FadeImage;			//全画面のフェード画像.
	[SerializeField]
	private Sprite[] FadeTexture;		//0:黒 1:白.

	private Coroutine Fading;

	public void FadeTextureSetting(int index)
	{
		FadeImage.sprite = FadeTexture[index];
	}

	public void FadeIn(GameObject target, string callbackMethod, float time)
	{
		StartFade(1, 0, target, callbackMethod, time);
	}

	public void FadeOut(GameObject target, string callbackMethod, float time)
	{
		StartFade(0, 1, target, callbackMethod, time);
	}

	private void StartFade(float from, float to, GameObject target, string callbackMethod, float time)
	{
		// 新しいフェードが前のフェードを置き換える.
		if (null != Fading) StopCoroutine(Fading);
		Fading = StartCoroutine(IE_Fade(from, to, target, callbackMethod, time));
	}

	IEnumerator IE_Fade(float from, float to, GameObject target, string callbackMethod, float time)
	{
		FadeImage.gameObject.SetActive(true);
		for (float count = 0; count < time; count += Time.deltaTime)
		{
			SetAlpha(from + (to - from) * count / time);
			yield return null;
		}
		SetAlpha(to);
		// 透明になったら画面から外す.
		FadeImage.gameObject.SetActive(0 < to);
		target.SendMessage(callbackMethod, SendMessageOptions.DontRequireReceiver);
	}

	private void SetAlpha(float alpha)
	{
		FadeImage.color = new Color(1, 1, 1, alpha);
	}
}
