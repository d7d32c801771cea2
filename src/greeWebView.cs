/*
 * Six seconds after Start, creates a web view, loads a URL taken from AdsManager, insets it by
 * computed margins and shows it with the Image and Button children of a canvas found by name.
 * closeWebview hides and destroys the view and the canvas, and it needs the coroutine to have
 * created the view first.
 */
using UnityEngine;
using System.Collections;

public class greeWebView : MonoBehaviour {

	WebViewObject webViewObject;
	GameObject goTelvovoCanvas;

	void Start () {
		goTelvovoCanvas = GameObject.Find("Telvovo_Canvas");
		StartCoroutine("scStartWebView");
	}

	IEnumerator scStartWebView(){
		yield return new WaitForSeconds(6.0f);
		webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
		webViewObject.Init(
			cb: (msg) => {
				Debug.Log(msg);	
			}
		);
		webViewObject.LoadURL(AdsManager.instance.webViewUrl);
		webViewObject.SetMargins(screenSizeChageWidth(), screenSizeChageHeight(), screenSizeChageWidth(), screenSizeChageHeight());
		webViewObject.SetVisibility(true);
		goTelvovoCanvas.transform.FindChild("Image").gameObject.SetActive(true);
		goTelvovoCanvas.transform.FindChild("Button").gameObject.SetActive(true);
	}

	public void closeWebview()
	{
		webViewObject.SetVisibility(false);
		Destroy(webViewObject.gameObject);
		Destroy(goTelvovoCanvas);
		goTelvovoCanvas = null;
	}

	int screenSizeChageWidth(){
		// Centres a box 6/5 as wide as it is tall. At 1080×1920 the height is 1920/2.5 = 768 and
		// the width is 921.6, so the margin is ceil(79.2) = 80 per side.
		int margin = Mathf.CeilToInt((Screen.width - Screen.height / 2.5f * 6f / 5f) / 2f);
		if(margin < 0){
			margin = 80;
		}

		return margin;
	}

	int screenSizeChageHeight(){
		// At a height of 1920, (1920 − 768) / 2 gives 576 per side, which leaves a band H/2.5
		// tall.
		int margin = Mathf.CeilToInt((Screen.height - Screen.height / 2.5f) / 2f);
		if(margin < 0){
			margin = 576;
		}

		return margin;
	}
}
