/*
 * Displays a single image message whose payload supplies an id, a trigger event, a maximum
 * frequency, an image URL and a list of clickable areas. LoadMessageData fetches the image from
 * the cache keyed by MessageId or from the network. It then builds a hidden textured quad, lays
 * the click areas over it and calls the stored callback once. ShouldBeDisplayed gates on the base
 * check, the trigger event and the time since the last display, which Display records under a
 * PlayerPrefs key shared with PBUIMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PBSimpleMessage : PBMessage {
	private const float SIMPLE_MESSAGE_Z_POSITION = -5.5f;
	
	private PBMessage.PBMessageEvent _displayMessageEvent;
	private string _imageURL;
	private List<PBClickTargetArea> _clickTargets;
	private string _messageId;
	private GameObject _displayObject;

    public PBSimpleMessage(string json) {
        Hashtable hashtable = BELVONIAMiniJsonExtensions.hashtableFromJson(json);
        string messageName = hashtable["name"] as string;
        PBMessageEnvelope messageEnvelope = PBMessageEnvelope.CreateFromHashTable(hashtable["envelope"] as Hashtable);
        string payloadString = hashtable["payload"] as string;
        Hashtable messagePayLoad = BELVONIAMiniJsonExtensions.hashtableFromJson(payloadString);
        _name = messageName;
        _envelope = messageEnvelope;
        ConstructWithData(messageName, messageEnvelope, messagePayLoad);
    }
	
	public PBSimpleMessage(string name, PBMessageEnvelope envelope, Hashtable payloadData) 
			: base(name, envelope) {
		ConstructWithData(name, envelope, payloadData);
	}

	public List<PBClickTargetArea> ClickTargets {
        get { return _clickTargets; }
    }

    public string ImageURL {
        get { return _imageURL; }
    }

	public GameObject DisplayObject {
        get { return _displayObject; }
		set { _displayObject = value; }
    }

    public PBMessage.PBMessageEvent DisplayMessageEvent {
        get { return _displayMessageEvent; }
    }
	
	public string MessageId {
        get { return _messageId; }
        set { _messageId = value; }
    }

	/// <summary>
	/// Any exception while parsing, such as a missing key, a null list or a non-table click target,
	/// is logged and stops parsing. Fields read so far stay set and the rest keep their defaults.
	/// </summary>
	private void ConstructWithData(string name, PBMessageEnvelope envelope, Hashtable payloadData) {  
		_shouldBeStoredLocally = true;
		// Created before the try, so the list is not null even when the payload is unusable; the
		// area loops and ToString iterate it unconditionally.
		_clickTargets = new List<PBClickTargetArea>();
		_displayImmediately = false;
		
		try {
            _messageId = payloadData["id"] as string;
            _messageDisplayFrequency = GetFrequencyFromString(payloadData["max_freq"] as string);
            _displayMessageEvent = GetEventFromString(payloadData["trigger"] as string);
            _imageURL = payloadData["image_url"] as string;
			_clickTargets = new List<PBClickTargetArea>();
            ArrayList jsonClickTargets = payloadData["click_targets"] as ArrayList;
			// The foreach casts each element to Hashtable, so a non-table entry throws and ends
			// parsing with only the earlier targets kept.
			foreach(Hashtable clickTarget in jsonClickTargets) {
				_clickTargets.Add(PBClickTargetArea.CreateFromHashTable(clickTarget));
			}
            
        }
        catch (Exception e) {
			Debug.LogError("Unexpected format in hash table: " + e.ToString());
		}
    }
	
	/// <summary>
	/// A URL area opens the link and then closes the message. Unknown actions only log and leave
	/// the message on screen.
	/// </summary>
	public void HandleAction(PBClickTargetArea area) {
        switch (area.Action) {
			case PBClickTargetArea.PBClickAreaAction.CLOSE:
                Debug.Log("close action");
                CloseMessage();
                break;
			case PBClickTargetArea.PBClickAreaAction.URL:
                Debug.Log("url action: " + area.ActionURL);
                Application.OpenURL(area.ActionURL);
                CloseMessage();
                break;
            default:
                Debug.Log("unknown action");
                break;
        }
    }
	
	/// <summary>
	/// Undoes Display: hides the quad, disables the areas and clears both global flags. It then
	/// destroys the material created in CreateMessageSpriteFromTexture together with the object. A
	/// loaded display object is required, and afterwards _displayObject is null.
	/// </summary>
	private void CloseMessage() {
		_displayObject.SetActive(false);
		ToggleActiveClickAreas(false);
		MessageListener.DisplayingMessage = false;
        FPLUIComponent.AreAllComponentsDisabled = false;

        //just clean-up graphic stuff
        GameObject.Destroy(_displayObject.renderer.sharedMaterial);
        GameObject.Destroy(_displayObject);
        _displayObject = null;
    }

    public void SetImageSize(Vector3 size) {
        foreach (PBClickTargetArea area in _clickTargets) {
            area.BaseImageSize = size;
        }
    }

    public void ToggleActiveClickAreas(bool toggle) {
        foreach (PBClickTargetArea area in _clickTargets) {
            area.IsActive = toggle;
        }
    }

    public void UpdateClickAreas(Rect parentRect) {
        foreach (PBClickTargetArea area in _clickTargets) {
            area.UpdateBoundsRelativeToRect(parentRect);
        }
    }
	
	/// <summary>
	/// The cache is checked by MessageId first, and only on a miss is ImageURL downloaded. Both
	/// paths end by invoking the stored callback, whether loading succeeded or not.
	/// </summary>
	public override void LoadMessageData(OnMessageDataLoaded callback) {		
		_OnDataLoaded = callback;

        if (MessageImageCache.Instance.isStored(MessageId)) {
            Debug.Log("Is cached... loading from cache");

            MessageImageCache.Instance.loadTexture(MessageId, OnImageLoadComplete);
        }
        else {
            BELVONIAWebRequestManager.Instance.StartWebRequest(ImageURL, OnImageRequestComplete);
        }
    }

    private void OnImageLoadComplete(Texture2D texture) {
        PolarBowlerUtils.PrintMessage("Load complete!");

        //this can happen if the cached file is corrupt
        if (texture != null) {

            //set up click areas
            SetImageSize(new Vector3(texture.width, texture.height, 1)); //just assuming same size here

            //texture might have been resized for interstitial, adjust to display function
            MessageImageCache.ResizeTextureForInterstitial(texture);

            // The click areas already received the texture's size before
            // ResizeTextureForInterstitial ran. So they keep the pre-resize dimensions, while the
            // quad is built from the texture as it is now.
            CreateMessageSpriteFromTexture(texture, this);
        }
        else {
            PolarBowlerUtils.PrintWarning("The texture returned is null, could not load the message sprite");
            // With no display object, Display later shows nothing and only logs in debug builds.
            _displayObject = null;
        }

        // The callback runs on success and failure alike and is cleared afterward, so it fires at
        // most once per load.
        if (_OnDataLoaded != null) {
            _OnDataLoaded(this);
            _OnDataLoaded = null;
        }
    }

    private void OnImageRequestComplete(BELVONIAWebRequest sender) {
        if (sender.IsSuccessful) {

            WWW request = sender.WWWRequest;

            // The texture is created from the finished request with the message Name passed along.
            // The request is disposed only after the texture has been measured and resized.
            Texture2D messageTexture = MessageImageCache.CreateTextureForInterstitial(request, Name);

            //set up click areas
            SetImageSize(new Vector3(messageTexture.width, messageTexture.height, 1)); //just assuming same size here

            MessageImageCache.ResizeTextureForInterstitial(messageTexture);

            //we don't need the request anymore
            request.Dispose();

            //create sprite manually
            CreateMessageSpriteFromTexture(messageTexture, this);

            if (_OnDataLoaded != null) {
                _OnDataLoaded(this);
                _OnDataLoaded = null;
            }
        }
        else {
            // On failure the callback still fires, with no display object, so the caller is not
            // left waiting.
            PolarBowlerUtils.PrintWarning("The image of the message could not be loaded. Error: " + sender.WWWRequest.error);
            _displayObject = null;

            if (_OnDataLoaded != null) {
                _OnDataLoaded(this);
                _OnDataLoaded = null;
            }
        }
        
    }

    /// <summary>
    /// Manually creates a game object that can be used to display the message
    /// sprite.
    /// </summary>
    /// <param name="messageTexture">The texture for the asset.</param>
    /// <param name="message">The Simple Message object.</param>
    private void CreateMessageSpriteFromTexture(Texture2D messageTexture, PBSimpleMessage message) {

        // Builds a quad the texture's pixel size, centred on the screen, and converts its corners
        // to world space through the main camera. It then scales the object so the texture height
        // matches the screen height.
        Material mat = new Material(Shader.Find("Unlit/Texture"));
        mat.mainTexture = messageTexture;
        
        Vector3[] vertices = new Vector3[4];
        Vector2 screenCenter = new Vector2(Screen.width / 2, Screen.height / 2);
        // Integer division happens before the float conversion, so an odd size loses half a pixel:
        // a 1025-pixel-wide texture gives a half width of 512.
        float halfWidth = messageTexture.width / 2;
        float halfHeight = messageTexture.height / 2;
        float left = screenCenter.x - halfWidth;
        float right = screenCenter.x + halfWidth;
        float bottom = screenCenter.y - halfHeight;
        float top = screenCenter.y + halfHeight;

        Vector3 bottomLeft = new Vector3(left, bottom, 0);
        Vector3 bottomRight = new Vector3(right, bottom, 0);
        Vector3 topLeft = new Vector3(left, top, 0);
        Vector3 topRight = new Vector3(right, top, 0);

        vertices[0] = Camera.main.ScreenToWorldPoint(bottomLeft);
        vertices[1] = Camera.main.ScreenToWorldPoint(bottomRight);
        vertices[2] = Camera.main.ScreenToWorldPoint(topLeft);
        vertices[3] = Camera.main.ScreenToWorldPoint(topRight);

        vertices[0].z = SIMPLE_MESSAGE_Z_POSITION;
        vertices[1].z = SIMPLE_MESSAGE_Z_POSITION;
        vertices[2].z = SIMPLE_MESSAGE_Z_POSITION;
        vertices[3].z = SIMPLE_MESSAGE_Z_POSITION;

        // UVs follow the vertex order bottom-left, bottom-right, top-left, top-right. The
        // triangles below split the quad along the top-left to bottom-right diagonal.
        Vector2[] uv = new Vector2[4] { 
           Vector2.zero, new Vector2(1, 0), new Vector2(0, 1), Vector2.one 
        };

        GameObject imageObject = new GameObject("promo_sprite");
        imageObject.layer = LayerMask.NameToLayer("UI");

        MeshFilter mf = imageObject.AddComponent<MeshFilter>();
        MeshRenderer mr = imageObject.AddComponent<MeshRenderer>();
        
        mf.mesh.vertices = vertices;
        mf.mesh.uv = uv;
        mf.mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
        
        // Scale to fit the screen vertically
        float fitScalingRatio = (float)Screen.height / (float)messageTexture.height;
        
        // Example: a 768-pixel-high texture on a 1080-pixel screen gives a ratio of 1.40625,
        // applied equally to x and y so the aspect ratio is kept.
        imageObject.transform.localScale = new Vector3(fitScalingRatio, fitScalingRatio, 1);
        
        mr.material = mat;

        Vector3 displayedImageWorldSize = new Vector3(messageTexture.width * fitScalingRatio, 
                                    messageTexture.height * fitScalingRatio, 0);

        // Screen-space rectangle of the scaled image, centred like the quad. On a 1920 by 1080
        // screen, a 1024 by 768 texture becomes 1440 by 1080 at x 240, y 0, and the click areas
        // are positioned against it.
        Rect displayedImageRect = new Rect(screenCenter.x - displayedImageWorldSize.x / 2, 
                        screenCenter.y - displayedImageWorldSize.y / 2, 
                        displayedImageWorldSize.x, displayedImageWorldSize.y);

        message.UpdateClickAreas(displayedImageRect);

        imageObject.SetActive(false);
        message.DisplayObject = imageObject;
    }
	
	/// <summary>
	/// Returns true only when the base check passes, the event equals the payload's trigger, and
	/// either no display has been recorded or isTimeSpanCompleted accepts the time elapsed since
	/// the stored tick count.
	/// </summary>
	public override bool ShouldBeDisplayed(PBMessage.PBMessageEvent currentEvent) {
        bool shouldDisplay = false;

        if (base.ShouldBeDisplayed(currentEvent)) {
			if (currentEvent == _displayMessageEvent) {
				if (!PlayerPrefs.HasKey("LastSimpleMessageDate")) {
					shouldDisplay = true;
				}
				else {
					DateTime now = DateTime.Now;
					string lastDateString = PlayerPrefs.GetString("LastSimpleMessageDate");
					// The stored value is DateTime.Now.Ticks written as text by Display here or in
					// PBUIMessage. Showing a message of either type therefore restarts the
					// interval for both.
					long lastDateTicks = long.Parse(lastDateString);
					DateTime previous = new DateTime(lastDateTicks);
					TimeSpan timeSpan = now-previous;
					shouldDisplay = isTimeSpanCompleted(timeSpan);
				}
			}
			else {
				PolarBowlerUtils.PrintMessage("Event " + currentEvent + " does not match the message event: " + 
					_displayMessageEvent + ". The message will not show up");
			}
		}
		return shouldDisplay;
    }
	
	public override void Display() {
        Debug.Log ("display of simple message");
		if (_displayObject != null) {

			// The display time is recorded only when there is an object to show, so a failed image
			// load does not restart the frequency interval.
			DateTime now = DateTime.Now;
			long nowLong = now.Ticks;
			PlayerPrefs.SetString("LastSimpleMessageDate",nowLong.ToString());
			
			_displayObject.SetActive(true);
			ToggleActiveClickAreas(true);
            FPLUIComponent.AreAllComponentsDisabled = true;
        }
        else if (Debug.isDebugBuild) {
			Debug.Log ("The message has no associated sprite and cannot be shown. Probably a connection error");
		}
    }

    /// <summary>
    /// Destroys the display object if one exists; unlike CloseMessage it does not touch the global
    /// flags.
    /// </summary>
    public override void Cleanup() {
        if (_displayObject) {
            GameObject.Destroy(_displayObject);
        }
    }

    public override string ToString() {
		string clickTargetsString = "[";
		foreach (PBClickTargetArea clickArea in _clickTargets) {
			clickTargetsString += clickArea.ToString() + ",";
		}
		clickTargetsString = clickTargetsString.Substring(0, clickTargetsString.Length-1); //remove the last  "," (comma)
		clickTargetsString += "]";
        return string.Format("[PBSimpleMessage: ClickTargets={0}, ImageURL={1}, DisplayMessageEvent={2}, MessageId={3}], ", 
                                clickTargetsString, ImageURL, DisplayMessageEvent, MessageId) + base.ToString();
    }
}
