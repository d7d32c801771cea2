/// <summary>
/// Contract for loading, saving and clearing per-level completion and star-count progress.
/// </summary>
public interface IMapProgressManager {
	int LoadLevelComplete(int level);
	int LoadLevelStarsCount(int level);
	void SaveLevelStarsCount(int level, int starsCount);
	void ClearLevelProgress(int level);
}
