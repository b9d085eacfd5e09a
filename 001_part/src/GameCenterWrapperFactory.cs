/// <summary>
/// Picks the GameCenterWrapper of the current target platform and keeps it, so the local
/// leaderboards it holds are shared by every caller.
/// </summary>
public class GameCenterWrapperFactory
{
	private static GameCenterWrapper _instance;

	public static GameCenterWrapper GetInstanceForCurrentDevice()
	{
		if (_instance == null)
		{
			switch (BuildDefinitions.CurrentTargetPlatform)
			{
			case BuildDefinitions.TargetPlatform.iOS:
				_instance = new IOSGameCenterWrapper();
				break;
			case BuildDefinitions.TargetPlatform.Amazon:
			case BuildDefinitions.TargetPlatform.AmazonTV:
				_instance = new AmazonGameCenterWrapper();
				break;
			default:
				// GooglePlay, ValdeFen and the desktop builds keep their leaderboards on the device
				_instance = new AndroidGameCenterWrapper();
				break;
			}
		}
		return _instance;
	}
}
