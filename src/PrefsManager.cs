/*
 * Wraps PlayerPrefs with one private key builder and a public Save/Load pair per stored value, so
 * callers never spell keys themselves. Loads fall back to a default when a key is missing: stage
 * level 1, life LIFEManager.MAX_LIFE, the caller's InitData for custom keys and 0 otherwise.
 * Writes stay in memory until SAVE calls PlayerPrefs.Save, and DELETE_ALL clears every PlayerPrefs
 * key of the app, settings included.
 */
using UnityEngine;

public class PrefsManager : SingletonMB<PrefsManager>
{
    #region Methods
    public void SAVE()
    {
        PlayerPrefs.Save();
    }
    public void DELETE_ALL()
    {
        PlayerPrefs.DeleteAll();
    }
    #endregion

    #region Custom Methods

    #region GameStage
    private string GetKey_StageLevel()
    {
        return "thisStageLevel";
    }

    public void Save_StageLevel(int level)
    {
        PlayerPrefs.SetInt(GetKey_StageLevel(), level);
    }

    public int Load_StageLevel()
    {
        return PlayerPrefs.GetInt(GetKey_StageLevel(), 1);
    }

    #endregion GameStage

    #region 라이프
    private string GetKey_Life()
    {
        return "GameData.Life";
    }

    public void Save_Life(int LifeCount)
    {
        PlayerPrefs.SetInt(GetKey_Life(), LifeCount);
    }

    public int Load_Life()
    {
        return PlayerPrefs.GetInt(GetKey_Life(), LIFEManager.MAX_LIFE);
    }
    #endregion 라이프

    #region 게임지폐
    private string GetKey_GameCoin(int Index)
    {
        // The key holds the enum's integer value padded to three digits, so reordering enCountType
        // changes the key and old coins no longer load.
        return string.Format("Index.{0:000}.GameCoin", Index);
    }

    public void Save_GameCoin(int CoinCount)
    {
        int Index = (int)enCountType.GameCoin;
        PlayerPrefs.SetInt(GetKey_GameCoin(Index), CoinCount);

    }

    public int Load_GameCoin()
    {
        int Index = (int)enCountType.GameCoin;
        return PlayerPrefs.GetInt(GetKey_GameCoin(Index), 0);
    }
    #endregion 게임지폐

    #region 별갯수카운트
    private string GetKey_StarsCount(int number)
    {
        // Level numbers are zero-padded to at least three digits: level 7 gives
        // Level.007.StarsCount and level 1234 gives Level.1234.StarsCount. The same pattern is
        // used for the Complete, StageRock and HiScore keys.
        return string.Format("Level.{0:000}.StarsCount", number);
    }

    public void Save_LevelStarsCount(int level, int starsCount)
    {
        PlayerPrefs.SetInt(GetKey_StarsCount(level), starsCount);
    }

    public int Load_LevelStarsCount(int level)
    {
        return PlayerPrefs.GetInt(GetKey_StarsCount(level), 0);
    }
    #endregion 별갯수카운트

    #region 스테이지별 끝까지 완료했는지 여부

    private string GetKey_StageComplete(int level)
    {
        return string.Format("Level.{0:000}.Complete", level);
    }

    /// <summary>
    /// Opentype is stored as given; Load_StageComplete returns 0 for levels never written.
    /// </summary>
    public void Save_StageComplete(int level, int Opentype)
    {
        PlayerPrefs.SetInt(GetKey_StageComplete(level), Opentype);
    }

    public int Load_StageComplete(int level)
    {
        return PlayerPrefs.GetInt(GetKey_StageComplete(level), 0);

    }

    #endregion

    #region 스테이지별 Rock 획득 여부

    private string GetKey_StageRock(int level)
    {
        return string.Format("Level.{0:000}.StageRock", level);
    }

    public void Save_StageRock(int level, int Opentype)
    {
        PlayerPrefs.SetInt(GetKey_StageRock(level), Opentype);
    }

    public int Load_StageRock(int level)
    {
        return PlayerPrefs.GetInt(GetKey_StageRock(level), 0);

    }

    #endregion

    #region 스테이지 배스트 스코어
    private string GetKey_HiScore(int number)
    {
        return string.Format("Level.{0:000}.HiScore", number);
    }

    public void Save_LevelHiScore(int level, int HiScore)
    {
        PlayerPrefs.SetInt(GetKey_HiScore(level), HiScore);
    }
    public int Load_LevelHiScore(int level)
    {
        return PlayerPrefs.GetInt(GetKey_HiScore(level), 0);
    }
    #endregion

    #region 게임아이템
    private string GetKey_GameItem(GameItemType type)
    {
        // The key uses the enum member's name, so a member named X gives GameItem.X, and renaming
        // a member orphans its saved count.
        return "GameItem." + type;
    }

    public void Save_GameItem(GameItemType type, int Count)
    {
        PlayerPrefs.SetInt(GetKey_GameItem(type), Count);
    }

    public int Load_GameItem(GameItemType type)
    {
        return PlayerPrefs.GetInt(GetKey_GameItem(type), 0);
    }

    public void Delete_GameItem(GameItemType type)
    {
        // After deletion the next load returns 0, the same as a saved count of 0.
        PlayerPrefs.DeleteKey(GetKey_GameItem(type));
    }
    #endregion

    #region 게임셋팅
    private string GetKey_Setting(SettingType type)
    {
        // Keyed by the SettingType member name, like game items.
        return "AppSetting." + type;
    }

    public void Save_Setting(SettingType type, int SaveType)
    {
        PlayerPrefs.SetInt(GetKey_Setting(type), SaveType);
    }

    public int Load_Setting(SettingType type)
    {
        return PlayerPrefs.GetInt(GetKey_Setting(type), 0);
    }
    #endregion

    #region 연출설정
    private string GetKey_DialogEvent()
    {
        return "DialogEvent";
    }

    public void Save_DialogEvent(DialogEvent Event)
    {
        PlayerPrefs.SetInt(GetKey_DialogEvent(), (int)Event);
    }

    /// <summary>
    /// Returned as int so callers compare against cast DialogEvent values; 0 when nothing was
    /// saved.
    /// </summary>
    public int Load_DialogEvent()
    {
        return PlayerPrefs.GetInt(GetKey_DialogEvent(), 0);
    }

    private string GetKey_CustomInt(string CustomKeyName)
    {
        // The caller's name is used unchanged as the key, so it shares one namespace with every
        // key above and must not repeat one.
        return CustomKeyName;
    }

    public void Save_CustomInt(string CustomKeyName, int data)
    {
        PlayerPrefs.SetInt(GetKey_CustomInt(CustomKeyName), data);
    }

    public int Load_CustomInt(string CustomKeyName,int InitData=0)
    {
        return PlayerPrefs.GetInt(GetKey_CustomInt(CustomKeyName), InitData);
    }
    #endregion

    #endregion
}
