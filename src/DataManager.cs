/// <summary>
/// Holds the game's data managers; Init builds them in order, so each may use those before it.
/// </summary>
public class DataManager
{
	public static DataManager Instance;

	public CarDataManager carDataManager;
	public ChapterDataManager chapterDataManager;
	public PromoPackManager promoPackManager;
	public AchievementManager achievementManager;

	public static void Init()
	{
		Instance = new DataManager();
		Instance.carDataManager = new CarDataManager();
		Instance.chapterDataManager = new ChapterDataManager();
		Instance.promoPackManager = new PromoPackManager();
		Instance.achievementManager = new AchievementManager();
	}
}
