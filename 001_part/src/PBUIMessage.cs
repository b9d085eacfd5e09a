/*
 * Displays an image message that offers several image variants, each with its own URL, size and
 * click areas. ConstructWithData reads the trigger, maximum frequency and image list. ParseImages
 * then chooses as SelectedImage the variant whose height is closest to the screen's.
 * LoadMessageData fetches that variant using the message name as cache key, builds a hidden
 * textured quad and maps the variant's click areas onto it. The last-display PlayerPrefs key is
 * shared with PBSimpleMessage.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;



public class PBUIMessage : PBMessage {
    private const float UI_MESSAGE_Z_POSITION = -5.5f;

    /// <summary>
    /// One image variant from the payload; areas holds its click targets in payload order.
    /// </summary>
    public struct UIImage {
        public string url;
        public int width;
        public int height;
        public PBClickTargetArea[] areas;
    }

    private PBMessageEvent _displayMessageEvent;
	private string _messageId;
	private GameObject _displayObject;

    public PBUIMessage(string name, PBMessageEnvelope envelope, Hashtable payloadData)
        : base(name, envelope) {
        ConstructWithData(name, envelope, payloadData);
    }
    /// <summary>
    /// Reads the same name, envelope and string-encoded payload layout the factory stores. It
    /// assigns the name and envelope fields itself because it does not pass them to the base
    /// constructor.
    /// </summary>
    public PBUIMessage(string json) {
        Hashtable hashtable = BELVONIAMiniJsonExtensions.hashtableFromJson(json);
        string messageName = hashtable["name"] as string;
        PBMessageEnvelope messageEnvelope = PBMessageEnvelope.CreateFromHashTable(hashtable["envelope"] as Hashtable);
        string payloadString = hashtable["payload"] as string;
        Hashtable messagePayLoad = BELVONIAMiniJsonExtensions.hashtableFromJson(payloadString);
        _name = messageName;
        _envelope = messageEnvelope;
        ConstructWithData(messageName, messageEnvelope, messagePayLoad);
    }



    public List<UIImage> Images { get; set; }

    public UIImage SelectedImage { get; set; }

    /// <summary>
    /// Keeps the variant with the smallest gap between its height and Screen.height; the strict
    /// comparison keeps the earlier one on ties. On a 1080-pixel screen with heights 720, 1136 and
    /// 1080, the gaps are 360, 56 and 0, so the last wins. An empty list yields a default UIImage
    /// with null url and areas.
    /// </summary>
    private UIImage SelectBestImage() {
        UIImage bestImage = new UIImage();
        int minHeight = int.MaxValue;
        if (Images.Count > 0) {
            foreach (UIImage image in Images) {
                int heightDifference = Math.Abs(image.height - Screen.height);
                if (heightDifference < minHeight) {
                    minHeight = heightDifference;
                    bestImage = image;
                }
            }

        }
        return bestImage;
    }

    /// <summary>
    /// A null list adds nothing but still runs the selection. A missing width, height, url or
    /// clickTargets entry throws before SelectedImage is set, leaving it at its default while
    /// earlier variants stay in Images.
    /// </summary>
    private void ParseImages(ArrayList jsonImageList) {
        if (jsonImageList != null) {

            foreach (Hashtable imageObj in jsonImageList) {
                int width = Int32.Parse(imageObj["width"].ToString());
                int height = Int32.Parse(imageObj["height"].ToString());
                string url = imageObj["url"].ToString();
                ArrayList clickTargetObjects = imageObj["clickTargets"] as ArrayList;
                List<PBClickTargetArea> clickTargets = new List<PBClickTargetArea>();
                foreach (object target in clickTargetObjects) {
                    clickTargets.Add(PBClickTargetArea.CreateFromHashTable((Hashtable)target));
                }
                UIImage image = new UIImage();
                image.url = url;
                image.width = width;
                image.height = height;
                image.areas = clickTargets.ToArray();
                Images.Add(image);
            }
        }
        SelectedImage = SelectBestImage();
    }

    private void ConstructWithData(string name, PBMessageEnvelope envelope, Hashtable payloadData) {
        _shouldBeStoredLocally = true;
        _displayImmediately = false;

        // Created before the try, so Images is non-null even if parsing fails.
        Images = new List<UIImage>();

        try {
            // The message name, not a payload id, becomes MessageId and therefore the image cache
            // key.
            _messageId = name;

            // This payload uses maxFreq, where PBSimpleMessage reads max_freq.
            _messageDisplayFrequency = GetFrequencyFromString(payloadData["maxFreq"] as string);
            _displayMessageEvent = GetEventFromString(payloadData["trigger"] as string);
            ArrayList imagesArray = payloadData["images"] as ArrayList;
            ParseImages(imagesArray);


        }
        catch (Exception e) {
            Debug.LogError("Unexpected format in hash table: " + e.ToString());
        }
    }

    public GameObject DisplayObject {
        get { return _displayObject; }
        set { _displayObject = value; }
    }

    public PBMessageEvent DisplayMessageEvent {
        get { return _displayMessageEvent; }
    }

    public string MessageId {
        get { return _messageId; }
        set { _messageId = value; }
    }

    /// <summary>
    /// CLOSE and URL both end in CloseMessage; anything else only warns and leaves the message
    /// shown.
    /// </summary>
    public void HandleAction(PBClickTargetArea area) {
        switch (area.Action) {
            case PBClickTargetArea.PBClickAreaAction.CLOSE:
                CloseMessage();
                break;
            case PBClickTargetArea.PBClickAreaAction.URL:
                Application.OpenURL(area.ActionURL);
                CloseMessage();
                break;
            default:
                Debug.LogWarning("unknown action");
                break;
        }
    }

    /// <summary>
    /// Hides the quad and disables the selected variant's areas. It then passes re-enabling of UI
    /// components to a ButtonActivator on a new object with a count of 2 instead of clearing the
    /// flag directly. The display object is not destroyed here; Cleanup does that.
    /// </summary>
    private void CloseMessage() {
        _displayObject.SetActive(false);
        ToggleActiveClickAreas(false);
        MessageListener.DisplayingMessage = false;
        GameObject enabler = new GameObject("button_enabler");
        ButtonActivator activator = enabler.AddComponent<ButtonActivator>();
        activator.EnableUIComponentsAfterFrames(2);
    }

    /// <summary>
    /// These loops act on SelectedImage.areas only, so other variants' click areas are never sized,
    /// positioned or activated.
    /// </summary>
    public void SetImageSize(Vector3 size) {
        foreach (PBClickTargetArea area in SelectedImage.areas) {
            area.BaseImageSize = size;
        }
    }

    public void ToggleActiveClickAreas(bool toggle) {
        foreach (PBClickTargetArea area in SelectedImage.areas) {
            area.IsActive = toggle;
        }
    }

    public void UpdateClickAreas(Rect parentRect) {
        foreach (PBClickTargetArea area in SelectedImage.areas) {
            area.UpdateBoundsRelativeToRect(parentRect);
        }
    }

    public override void LoadMessageData(OnMessageDataLoaded callback) {
        _OnDataLoaded = callback;

        // On a cache miss, the selected variant's URL is downloaded instead.
        if (MessageImageCache.Instance.isStored(MessageId)) {
            MessageImageCache.Instance.loadTexture(MessageId, OnImageLoadComplete);
        }
        else {
            BELVONIAWebRequestManager.Instance.StartWebRequest(SelectedImage.url, OnImageRequestComplete);
        }
    }
    private void OnImageLoadComplete(Texture2D texture) {
        PolarBowlerUtils.PrintMessage("Load complete!");

        //this can happen if the cached file is corrupt
        if (texture != null) {

            //set up click areas
            SetImageSize(new Vector3(texture.width, texture.height, 1)); //just assuming same size here
            // Neither load path here resizes the texture, so the click areas and the quad use the
            // same dimensions.
            CreateMessageSpriteFromTexture(texture, this);
        }
        else {
            PolarBowlerUtils.PrintWarning("The texture returned is null, could not load the message sprite");
            _displayObject = null;
        }

        // The callback fires once whether or not a texture arrived, then is cleared.
        if (_OnDataLoaded != null) {
            _OnDataLoaded(this);
            _OnDataLoaded = null;
        }
    }

    private void OnImageRequestComplete(BELVONIAWebRequest sender) {
        if (sender.IsSuccessful) {

            WWW request = sender.WWWRequest;

            Texture2D messageTexture = MessageImageCache.CreateTextureForInterstitial(request, Name);

            //set up click areas
            SetImageSize(new Vector3(messageTexture.width, messageTexture.height, 1)); //just assuming same size here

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
            // Failure leaves no display object but still reports completion through the callback.
            PolarBowlerUtils.PrintWarning("The image of the message could not be loaded. Error: " + sender.WWWRequest.error);
            _displayObject = null;

            if (_OnDataLoaded != null) {
                _OnDataLoaded(this);
                _OnDataLoaded = null;
            }
        }

    }

    /// <summary>
    /// Builds a screen-centred quad the texture's pixel size and moves it to world space through
    /// the main camera at a fixed z. It then scales it by screen height over texture height so it
    /// fills the screen vertically.
    /// </summary>
    private void CreateMessageSpriteFromTexture(Texture2D messageTexture, PBUIMessage message) {

        Material mat = new Material(Shader.Find("Unlit/Texture"));
        mat.mainTexture = messageTexture;

        Vector3[] vertices = new Vector3[4];
        Vector2 screenCenter = new Vector2(Screen.width / 2, Screen.height / 2);
        // Integer halving: an odd height such as 751 gives 375 before conversion to float.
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

        vertices[0].z = UI_MESSAGE_Z_POSITION;
        vertices[1].z = UI_MESSAGE_Z_POSITION;
        vertices[2].z = UI_MESSAGE_Z_POSITION;
        vertices[3].z = UI_MESSAGE_Z_POSITION;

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

        // Example: a 1136-pixel-high texture on a 1080-pixel screen scales by about 0.951 on both
        // axes.
        imageObject.transform.localScale = new Vector3(fitScalingRatio, fitScalingRatio, 1);

        mr.material = mat;

        Vector3 displayedImageWorldSize = new Vector3(messageTexture.width * fitScalingRatio,
                                    messageTexture.height * fitScalingRatio, 0);

        // Click areas are positioned against this screen-space rectangle of the scaled, centred
        // image, not against the quad's world coordinates.
        Rect displayedImageRect = new Rect(screenCenter.x - displayedImageWorldSize.x / 2,
                        screenCenter.y - displayedImageWorldSize.y / 2,
                        displayedImageWorldSize.x, displayedImageWorldSize.y);

        message.UpdateClickAreas(displayedImageRect);

        imageObject.SetActive(false);
        message.DisplayObject = imageObject;
    }

    /// <summary>
    /// Uses the same LastSimpleMessageDate key as PBSimpleMessage, so a display of either type
    /// restarts the interval checked here.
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
                    long lastDateTicks = long.Parse(lastDateString);
                    DateTime previous = new DateTime(lastDateTicks);
                    TimeSpan timeSpan = now - previous;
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
        if (_displayObject != null) {

            DateTime now = DateTime.Now;
            long nowLong = now.Ticks;
            // Written only when there is an object to show, as tick-count text that
            // ShouldBeDisplayed parses back.
            PlayerPrefs.SetString("LastSimpleMessageDate", nowLong.ToString());

            _displayObject.SetActive(true);
            ToggleActiveClickAreas(true);
            FPLUIComponent.AreAllComponentsDisabled = true;
        }
        else if (Debug.isDebugBuild) {
            Debug.Log("The message has no associated sprite and cannot be shown. Probably a connection error");
        }
    }

    /// <summary>
    /// Destroys the quad's material before the object, then drops the reference so a second call
    /// does nothing.
    /// </summary>
    public override void Cleanup() {
		if (_displayObject) {
			GameObject.Destroy(_displayObject.renderer.sharedMaterial);
			GameObject.Destroy(_displayObject);
			_displayObject = null;
        }
    }
}
