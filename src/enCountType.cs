// The coin counter; its value is part of the saved key (PrefsManager).
public enum enCountType {
	GameCoin = 0,
}
