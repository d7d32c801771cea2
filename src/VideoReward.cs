/*
 * Receives movie ad callbacks, restores portrait orientation after playback, grants the reward
 * only on success when AdsManager allows it, and reloads the movie.
 */
using System;
using System.Collections;
using UnityEngine;

public class VideoReward : MonoBehaviour
{
    //==================
    //
    // Movie広告のコールバックを受け取る
    //
    //==================
    public	void MovieRewardCallback (ArrayList vars)
	{
		/*
		0 ADF_Status_Unknown,
		1 ADF_Status_PrepareSuccess,
		2 ADF_Status_PrepareFailure,
		3 ADF_Status_PlayingSuccess,
		4 ADF_Status_PlayingFailure,
		*/

		int statusCode = (int)vars[ 0 ];	// Status
		// vars must hold an int status followed by two strings; other types make these casts
		// throw.
		string apiVersion = ( string )vars[ 1 ];// String apiVersion
		string appId = ( string )vars[ 2 ];// String appId
		
		AdfurikunMovieRewardUtility.ADF_MovieStatus status = ( AdfurikunMovieRewardUtility.ADF_MovieStatus )statusCode;
		switch ( status ) {
		// Prepare results need no action here.
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_Status_PrepareSuccess:
 			
			break;
		
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_Status_PrepareFailure:
			
			break;
		
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_Status_PlayingSuccess:
			// 動画の向きを元に戻す
			Screen.orientation = ScreenOrientation.Portrait;

			// 報酬アイテムを処理する
			if (AdsManager.instance.MoviReward) {
				Get_RewardItem ();
			}
			
			// 広告のリロード
			AdsManager.instance.ReloadMovie ();
			
			break;
		
		// A failed playback reloads the ad without granting any reward.
		case AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_Status_PlayingFailure:
			// 動画の向きを元に戻す
			Screen.orientation = ScreenOrientation.Portrait;

			// 広告のリロード
			AdsManager.instance.ReloadMovie ();
			
			break;
		}
	}

	//==================
	//
	// 報酬アイテム獲得
	//
	//==================
	void Get_RewardItem ()
	{
		// AppMainManager.Instance must exist when a successful playback is reported.
		AppMainManager.Instance.Movie_GetItem ();
	}
}
