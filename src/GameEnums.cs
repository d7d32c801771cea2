/// <summary>
/// Enumerations shared across the game for ads, collectables, items, game states, board squares,
/// win targets, languages and sound types; a few keep values that differ from their position or
/// share a value with another member.
/// </summary>
public enum AdType {
	AdmobInterstitial = 0,
	ChartboostInterstitial = 1,
	UnityAdsVideo = 2,
}

public enum CollectItems {
	None = 0,
	Item1 = 1,
	Item2 = 2,
	Item3 = 3,
	Item4 = 4,
	Item5 = 5,
	Item6 = 6,
}

public enum CollectStars {
	/// <summary>
	/// Star counts start at 1, so each member equals its count and a default value of 0 has no
	/// name.
	/// </summary>
	STAR_1 = 1,
	STARS_2 = 2,
	STARS_3 = 3,
}

public enum DialogEvent {
	None = 0,
	GetItem = 1,
	MenuPlay = 2,
	ItemGet_FirstGame = 3,
}

public enum EnumCharaType {
	Type_A = 0,
	Type_B = 1,
	Type_C = 2,
	Type_D = 3,
	Type_E = 4,
	Type_F = 5,
	TopScene = 6,
	Nolmal_1 = 7,
	Nolmal_2 = 8,
	Nolmal_3 = 9,
	Nolmal_4 = 10,
	Nolmal_5 = 11,
	Nolmal_6 = 12,
	RANDOM = 13,
}

public enum FindSeparating {
	NONE = 0,
	HORIZONTAL = 1,
	VERTICAL = 2,
}

public enum GameItemType {
	/// <summary>
	/// None sits at 999, outside the 0–8 range of the items, so a default value of 0 means life,
	/// not None.
	/// </summary>
	None = 999,
	life = 0,
	ExtraMoves = 1,
	Stripes = 2,
	ExtraTime = 3,
	Bomb = 4,
	Colorful_bomb = 5,
	Shovel = 6,
	Energy = 7,
	Shuffle = 8,
}

public enum GameState {
	Map = 0,
	PrepareGame = 1,
	PrepareBoosts = 2,
	Playing = 3,
	Highscore = 4,
	GameOver = 5,
	Pause = 6,
	PreWinAnimations = 7,
	Win = 8,
	WaitForPopup = 9,
	WaitAfterClose = 10,
	BlockedGame = 11,
	Tutorial = 12,
	PreTutorial = 13,
	WaitForPotion = 14,
	PreFailed = 15,
	PreFailedBomb = 16,
	RegenLevel = 17,
	PlayFastAnimation = 18,
	Disable = 19,
}

public enum Ingredients {
	None = 0,
	Ingredient1 = 1,
	Ingredient2 = 2,
	Ingredient3 = 3,
	Ingredient4 = 4,
}

public enum ItemsTypes {
	NONE = 0,
	/// <summary>
	/// NORMAL shares 0 with NONE: the two compare equal, and converting 0 back to a name can give
	/// either one.
	/// </summary>
	NORMAL = 0,
	VERTICAL_STRIPPED = 1,
	HORIZONTAL_STRIPPED = 2,
	PACKAGE = 3,
	CHOCOBOMB = 4,
	INGREDIENT = 5,
	BOMB = 6,
}

public enum LIMIT {
	MOVES = 0,
	TIME = 1,
}

public enum RewardedAdsType {
	GetLifes = 0,
	GetGems = 1,
	GetGoOn = 2,
}

public enum SettingType {
	Sound = 0,
}

public enum ShopType {
	None = 0,
	GameItem = 1,
	life = 2,
}

public enum SquareTypes {
	NONE = 0,
	EMPTY = 1,
	BLOCK = 2,
	WIREBLOCK = 3,
	SOLIDBLOCK = 4,
	DOUBLESOLIDBLOCK = 5,
	DOUBLEBLOCK = 6,
	UNDESTROYABLE = 7,
	THRIVING = 8,
	INGREDIENT_A = 9,
	INGREDIENT_B = 10,
}

public enum StarsType {
	Separated = 0,
	Solid = 1,
}

public enum Target {
	SCORE = 0,
	COLLECT = 1,
	ITEMS = 2,
	BLOCKS = 3,
	CAGES = 4,
	BOMBS = 5,
}

public enum TranslationType {
	Teleportation = 0,
	Walk = 1,
}

public enum enGameMode {
	None = 0,
	GamePlay = 1,
	GameStop = 2,
}

public enum enTargetMode {
	Game = 0,
	Map = 1,
}

public enum enumCsvDataList {
	CommonData = 0,
	CharaData = 1,
	MainText = 2,
}

public enum enumDirection {
	Vertical = 0,
	/// <summary>
	/// UP shares 0 with Vertical, so the two cannot be told apart at runtime.
	/// </summary>
	UP = 0,
	Horizon = 1,
}

public enum enumIconMode {
	Active = 0,
	Retention = 1,
}

public enum enumLanguage {
	/// <summary>
	/// Values begin at 1, so a zero or default enumLanguage is not any named language.
	/// </summary>
	Japanese = 1,
	English = 2,
	ChineseTraditional = 3,
}

public enum enumSoundType {
	NoType = 0,
	BGM = 1,
	SE = 2,
	VOICE = 3,
}
