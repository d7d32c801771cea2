/*
 * Static settings and state shared across scenes, such as the game mode, the current stage, limits
 * on stages and coins, and the preference keys that record purchased packs. GameControl.LoadLevel
 * writes StageLevel, and ItemManager uses the pack keys.
 */
using UnityEngine;

public class GlobalData : SingletonMB<GlobalData> 
{
    /// <summary>
    /// Starts stopped, and the home screen sets it back to stopped on entry.
    /// </summary>
    public static enGameMode GameMode = enGameMode.GameStop;

	public static bool Debug_ModeFlg = false;

    public static int StageLevel = 1;//ステージレベル.


	public const int MAXStageLevel = 100;//最大ステージ数.

	public static string AdvNextSceneName = string.Empty;

	public static string MapfastDialog = string.Empty;

	public static bool Fast_GamePlay = true;

	//=============================================PAID_ITEM=============================================

	public static int StageNextLevel = 0;//次のステージレベル.

	public static int MaxStarCount = 0;//全ステージ中の星インデックスを加算数.

	public static int PlayMoviCount = 0;//再生動画数.

	public const string SaveKey_special01 = "Paid.special01";
	public const string SaveKey_special02 = "Paid.special02";
	public const string SaveKey_special03 = "Paid.special03";	
	public const string SaveKey_remove_ads = "Paid.remove_ads";


	//ゲームで所持できるのコイン数の上限設定.
	public const int MAX_GameCoin = 999999;
}
