using UnityEngine;

/// <summary>
/// Log output of the F2U framework.
/// </summary>
public static class F2ULogManager
{
	public enum Type
	{
		Notice,
		Error
	}

	public static void F2ULog(string pMessage, Type pType)
	{
		if (pType == Type.Error)
		{
			Debug.LogError("[F2U] " + pMessage);
		}
		else
		{
			Debug.Log("[F2U] " + pMessage);
		}
	}
}
