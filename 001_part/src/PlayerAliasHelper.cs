/// <summary>
/// Name shown for the first player: the platform alias, or the localized default name when the
/// platform has none, cut to Definitions.PLAYER_NAME_MAX_CHARS characters.
/// </summary>
public class PlayerAliasHelper
{
	private const string DEFAULT_PLAYER_NAME_TEXT = "Player1Text";

	public static string GetTrimmedPlayerAlias()
	{
		string alias = GameCenterWrapperFactory.GetInstanceForCurrentDevice().GetPlayerAlias();
		if (string.IsNullOrEmpty(alias))
		{
			alias = BELVONIALocalizer.LocalizeText(DEFAULT_PLAYER_NAME_TEXT);
		}
		return alias.Length > Definitions.PLAYER_NAME_MAX_CHARS ? alias.Substring(0, Definitions.PLAYER_NAME_MAX_CHARS) : alias;
	}
}
