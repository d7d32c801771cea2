using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class SocialManager : MonoBehaviour {


	private const string URL_PrivacyPolicy = "https://company.example/sp/privacy/";
	public string Android_URL;
	public string iOS_URL;
	public string email = string.Empty;
	public List<string> Twitter_HashTag = new List<string>(){""};
	public List<string> PushText = new List<string>(){""};
	public List<string> PicturePath = new List<string>(){""};
	private string MainPath = "SocialConnectorTexture/";

	[HideInInspector]public bool SNSshareFlg = true;
	private bool SS_Mode = false;
	private bool file_Check = false;

	private static SocialManager myInstance;
	public static SocialManager Instance{
		get{
			return myInstance;
		}
	}

	void Awake()
	{
		if (myInstance == null) {
			myInstance = this;
		}
	}

	public void OpenURL_PrivacyPolicy(){

		AdsViewSeting.Instance .ShowIntersView = true;

		Application.OpenURL(URL_PrivacyPolicy);
	}

	/// <summary>
	/// ベストワンレビュー用リンク.
	/// </summary>
	public void call_ReviewURL(){

		AdsViewSeting.Instance .ShowIntersView = true;

		Application.OpenURL(Android_URL);
	}

	//--------------------------------------
	// SNS コール
	//--------------------------------------
	public void call_SNS_Default(){
		call_SNS(0,string.Empty);
	}
	public void call_SNS_SS_Default(){
		call_SNS_SS(0,string.Empty);
	}
	public void call_SNS(int m_Index , string m_AddText){
		if (!SNSshareFlg) {
			return;
		}
		SNSshareFlg = false;
		string msg = PushText[m_Index]+m_AddText;
		string path = MainPath+PicturePath[m_Index];//画像の相対パスを指定
		AdsViewSeting.Instance .ShowIntersView = true;
		StartCoroutine (IE_SettingPicPath(msg , path));
	}
	public void call_SNS_SS(int m_Index , string m_AddText){
		if (!SNSshareFlg) {
			return;
		}
		SNSshareFlg = false;
		string msg = PushText[m_Index]+m_AddText;
		AdsViewSeting.Instance .ShowIntersView = true;
		StartCoroutine (IE_SettingPicPath(msg));
	}



	/// <summary>
	/// パス指定
	/// </summary>
	/// <returns>The picture pat.</returns>
	/// <param name="m_stPushText">M state push text.</param>
	/// <param name="m_stPicPath">M state pic path.</param>
	IEnumerator IE_SettingPicPath(string m_stPushText,string m_stPicPath = ""){

		int OS_Type = 0;
		#if UNITY_IPHONE
		OS_Type = 2;
		#elif UNITY_ANDROID
		OS_Type = 1;
		#endif
		file_Check = false;
		// スクリーンショットの場合
		if (string.Empty == m_stPicPath) {

			SS_Mode = true;
			//スクリーンショットのファイル名
			string StrSSFileName = "PicSNSimg.png";
			yield return new WaitForEndOfFrame();
			//スクリーンショットのサイズを指定可能
			Application.CaptureScreenshot(StrSSFileName, (1));
			//スクリーンショットを撮影
			yield return new WaitForEndOfFrame();
			//保存先パスを指定
			m_stPicPath = Application.persistentDataPath + "/" + StrSSFileName;
			yield return null;
			file_Check = true;

		} else {
			//画像へのパスを指定して取得
			string Path = "file://"+Application.dataPath + "/StreamingAssets/"+ m_stPicPath;
			#if !UNITY_IPHONE
			Path = "jar:file://"+Application.dataPath + "!/assets/"+ m_stPicPath;
			#endif
			using(WWW www = new WWW(Path)){
				yield return StartCoroutine(WWW_TimeOutCheck( www , 10 ));

				// WWWがエラーである場合
				if (www.error != null)
				{
					UnityEngine.Debug.Log("DEBUG www.error" + www.error);
					SNSshareFlg = true;
					yield break;
				}

				if (www.isDone) {
					m_stPicPath = Application.persistentDataPath +"/"+ "PicSNSimg" + System.IO.Path.GetExtension(Path);
					File.WriteAllBytes(m_stPicPath, www.bytes);
					file_Check = true;
					yield return null;
				}
			}
		}

		/// post処理
		SNS_Share (OS_Type ,m_stPushText, m_stPicPath);
	}



	/// <summary>
	/// undone無ければ待機する.タイムアウトもあるよ
	/// </summary>
	/// <returns>The TimeOutChec.</returns>
	/// <param name="www"></param>
	/// <param name="timeout"></param>
	IEnumerator WWW_TimeOutCheck( WWW www , float timeout )
	{
		float requestTime = Time.time;

		while (!www.isDone) {

			if ((Time.time - requestTime) < timeout)
				yield return null;
			else {
				UnityEngine.Debug.Log("WWW_TimeOutCheck TimeOut");
				break;
			}
		}
		yield return null;
	}

	/// <summary>
	/// ラスト
	/// </summary>
	/// <param name="m_OSType">M OS type.</param>
	private void SNS_Share(int m_OSType ,string m_Text,string m_picPath){

		// 1=Android，2=iOS，3=その他
		if (m_OSType == 1) {
			m_Text += "\t [Android]" + Android_URL;
		} else if (m_OSType == 2) {
			m_Text += "\t  [iOS]" + iOS_URL;
		} else if(m_OSType == 3) {
			m_Text += "\t  [Android]" + Android_URL + "\t  [iOS]" + iOS_URL;
		}

		if (SS_Mode) {
			SS_Mode = false;
		}

		if (file_Check) {
			SocialConnector.Share (m_Text, null, m_picPath);
		}

		SNSshareFlg = true;
	}

	//-------------------------------------------------------
	// お問い合わせ
	//-------------------------------------------------------
	public void Call_Mall(){

		string Vercion = string.Empty;
		string msgsubject = string.Empty;
		string msgBody = string.Empty;

		#if UNITY_IPHONE
		Vercion="iOS";
		#elif UNITY_ANDROID
		Vercion="Android";
		#endif

		msgsubject = "[問い合わせ:" +Application.productName + " [" + Application.version + "] ("+Vercion+")]";

		AdsViewSeting.Instance .ShowIntersView = true;

		Application.OpenURL("mailto:" + email + "?subject=" + msgsubject + "&body=" + msgBody);
	}




}
