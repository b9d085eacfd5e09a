using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs each web request as a WWW in a coroutine on its own object, kept across level loads, and
/// calls back with the finished BELVONIAWebRequest.
/// </summary>
public class BELVONIAWebRequestManager : MonoBehaviour
{
	private const string GAME_OBJECT_NAME = "BELVONIAWebRequestManager";

	private static BELVONIAWebRequestManager _instance;

	public static BELVONIAWebRequestManager Instance
	{
		get
		{
			if (!_instance)
			{
				GameObject managerObject = new GameObject(GAME_OBJECT_NAME);
				DontDestroyOnLoad(managerObject);
				_instance = managerObject.AddComponent<BELVONIAWebRequestManager>();
			}
			return _instance;
		}
	}

	public void StartWebRequest(string pUrl, Action<BELVONIAWebRequest> pOnComplete)
	{
		StartCoroutine(RunRequest(new WWW(pUrl), pOnComplete));
	}

	private IEnumerator RunRequest(WWW pRequest, Action<BELVONIAWebRequest> pOnComplete)
	{
		while (!pRequest.isDone)
		{
			yield return null;
		}

		if (pOnComplete != null)
		{
			pOnComplete(new BELVONIAWebRequest(pRequest));
		}
	}
}
