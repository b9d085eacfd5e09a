using System.Collections;

/// <summary>
/// JSON helpers on strings.
/// </summary>
public static class BELVONIAMiniJsonExtensions
{
	public static Hashtable hashtableFromJson(this string json)
	{
		return BELVONIAMiniJSON.jsonDecode(json) as Hashtable;
	}
}
