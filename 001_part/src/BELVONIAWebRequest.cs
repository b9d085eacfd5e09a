using UnityEngine;

/// <summary>
/// A finished web request as handed to its callback: the WWW and whether it ended without error.
/// </summary>
public class BELVONIAWebRequest
{
	private WWW _request;

	public BELVONIAWebRequest(WWW pRequest)
	{
		_request = pRequest;
	}

	public WWW WWWRequest
	{
		get { return _request; }
	}

	public bool IsSuccessful
	{
		get { return string.IsNullOrEmpty(_request.error); }
	}
}
