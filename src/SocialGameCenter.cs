//
// ソーシャルゲームセンター
// 2017.02.10
//
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class SocialGameCenter : MonoBehaviour
{

	private static System.Action<bool> mReportProgress = null;
	private static System.Action<bool> mProcessAuthentication = null;

	/// <summary>
	/// Each IndexID parameter below indexes this array, and the default of 0 picks its single
	/// entry. Any other index throws IndexOutOfRangeException.
	/// </summary>
	public static string[] leaderboardID = {
		"EndleodeModeScore_BubblePatissier"
	};

	/// <summary>
	/// Shaped as an authentication callback. On success it creates one leaderboard per ID, asks
	/// each one to load its scores, and logs every score returned. On failure it only logs.
	/// </summary>
	private static void ProcessAuthentication(bool success) {
		if (success) {
			ILeaderboard[] leaderboard = new ILeaderboard[leaderboardID.Length];
			for(int i=0; i<leaderboardID.Length; ++i ){
				// The lambda captures this copy of i. Capturing i itself would let a later
				// callback see the loop's final value, one past the last index.
				int index = i;
				leaderboard[i] = Social.CreateLeaderboard ();
				leaderboard[i].id = leaderboardID[i];
				leaderboard[i].LoadScores (result=> {
					foreach (IScore score in leaderboard[index].scores) {
						Debug.Log (score);
					}
				});
			}
		} else {
			Debug.Log ("認証失敗");
		}
	}

	private void ProcessLoadedAchievements (IAchievement[] achievements) {
		// An empty array is only logged, and progress is still reported below.
		if (achievements.Length == 0){
			Debug.Log ("エラー：Achievementsは見つかりませんでした。");
		}

		// 100％達成したと報告
		Social.ReportProgress ("Achievement01", 100.0, result => {
		});
	}


	//--------------------------------------------
	// インターフェース
	//--------------------------------------------

	// 全リーダーボード
	public static void ShowLeaderboardUI(){
		Social.ShowLeaderboardUI();
	}

	// スコアのプッシュ
	public static void ReportScore(long score , int IndexID=0){
		Debug.Log("スコア " + score+ " を次の Leaderboard に報告します。" + leaderboardID[IndexID]);
		Social.ReportScore(score, leaderboardID[IndexID], success => {
			Debug.Log(success ? "PUSH Score OK" : "PUSH Score NG");
		});
	}

	// スコアのロード
	public static long LoadScores(int IndexID=0){
		long mLoadScore = 0;

		Social.LoadScores(leaderboardID[IndexID], scores => {
			if (scores.Length > 0) {
				Debug.Log("保有: " + scores.Length + " 個のスコア");
				string myScores = "Leaderboard:\n";
				foreach (IScore score in scores) {
					myScores += "\t" + score.userID + " " + score.formattedValue + " " + score.date + "\n";
					// Only scores from the requested leaderboard update the result, and the last
					// match in the array wins.
					if( leaderboardID[IndexID] == score.leaderboardID ){
						mLoadScore = score.value;
					}
				}
				Debug.Log (myScores);
			}else {
				Debug.Log("Dont Score Load");
			}
		});

		return mLoadScore;
	}

}
