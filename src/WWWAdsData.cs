//===================
// 広告設定Jsonデータ
//===================
public class WWWAdsData
{
	/// <summary>
	/// Field names must match the JSON keys LitJson maps in AdsWWW; adType picks banner, inters or
	/// webView handling.
	/// </summary>
	public string	adType;
	public int		number;
	public double	switchTime;
	public int		rateNend;
	public int		rateZucks;
	public int		rateAdfuri;
	public int		rateUnity;
	public int		rateIm;
	public int		rateAP;
	public int		frequency;
	public double	interval;
	public string	wallAdn;
	public string	webViewUrl;
}
