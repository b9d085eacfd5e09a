/*
 * The game's modal message popup. Show builds it in front of the main camera: an animated sprite
 * holding a title label, an optional message label and a close button. A title or message that is
 * a localization key shows its translation; any other text shows as given. While it is up, every
 * other UI component is disabled and the gamepad's A and B buttons close it like its close button.
 * Closing raises OnPopupWillHide, takes the popup down and raises OnPopupHidden. With
 * PlayCloseAnimation the popup ends hidden (inactive), as its closing animation leaves it, and the
 * listener may destroy PopupAnimation's object; without it the popup destroys itself at once.
 */
using UnityEngine;

public class PBPopup
{
	public delegate void PBPopupDelegate(PBPopup sender);

	private const string POPUP_NAME = "pb_popup";
	private const string TITLE_NAME = "pb_popup_title";
	private const string MESSAGE_NAME = "pb_popup_message";
	private const string CLOSE_BUTTON_NAME = "pb_popup_close_button";
	private const string CLOSE_LABEL_NAME = "pb_popup_close_label";
	private const string CLOSE_BUTTON_TEXT = "CloseButtonText";
	private const string CLOSE_BUTTON_SHADER = "Unlit/Transparent";
	private const int CLOSE_BUTTON_WIDTH = 200;
	private const int CLOSE_BUTTON_HEIGHT = 80;
	private const float TITLE_Y = 0.25f;
	private const float MESSAGE_Y = 0.05f;
	private const float CLOSE_BUTTON_Y = -0.25f;
	private const float CAMERA_DISTANCE = 1.0f;

	public event PBPopupDelegate OnPopupWillHide;
	public event PBPopupDelegate OnPopupHidden;

	private string _title;
	private string _message;
	private bool _playCloseAnimation = true;
	private BELVONIAAnimatedSprite _popupAnimation;
	private FPLUIButton _closeButton;
	private bool _closed;

	public PBPopup(string pTitle, string pMessage)
	{
		_title = pTitle;
		_message = pMessage;
	}

	public bool PlayCloseAnimation
	{
		get { return _playCloseAnimation; }
		set { _playCloseAnimation = value; }
	}

	public BELVONIAAnimatedSprite PopupAnimation
	{
		get { return _popupAnimation; }
	}

	public void Show()
	{
		_popupAnimation = FPLUIUtils.GetNewBELVONIAAnimatedSprite();
		_popupAnimation.gameObject.name = POPUP_NAME;

		// Children are placed while the root is unrotated, then the root is moved in front of the
		// camera that the UI hit tests use.
		CreateLabel(TITLE_NAME, _title, _popupAnimation.transform, TITLE_Y);
		if (_message != null)
		{
			CreateLabel(MESSAGE_NAME, _message, _popupAnimation.transform, MESSAGE_Y);
		}
		CreateCloseButton();

		Camera camera = Camera.main;
		if (camera)
		{
			_popupAnimation.transform.position = camera.transform.position + camera.transform.forward * CAMERA_DISTANCE;
			_popupAnimation.transform.rotation = camera.transform.rotation;
		}

		// The close button subscribes in its Start, so it joins this new navigator alone.
		SelectableComponentNavigatorManager.Instance.PushNewNavigator();
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_A, ControllerPopupClosed);
		GamepadController.Instance.SetDelegate(JoystickButtons.BUTTON_B, ControllerPopupClosed);
		FPLUIComponent.AreAllComponentsDisabled = true;
	}

	private BELVONIAText CreateLabel(string pName, string pText, Transform pParent, float pY)
	{
		GameObject labelObject = new GameObject(pName, typeof(MeshRenderer), typeof(MeshFilter), typeof(BELVONIAText));
		labelObject.transform.parent = pParent;
		labelObject.transform.localPosition = new Vector3(0, pY, 0);

		BELVONIAText label = labelObject.GetComponent<BELVONIAText>();
		label.Text = BELVONIALocalizer.LocalizeText(pText);
		return label;
	}

	private void CreateCloseButton()
	{
		// The button's sprite shows a plain texture of the button's size, which gives the button
		// its hit area.
		Material material = new Material(Shader.Find(CLOSE_BUTTON_SHADER));
		material.name = CLOSE_BUTTON_NAME;
		material.mainTexture = new Texture2D(CLOSE_BUTTON_WIDTH, CLOSE_BUTTON_HEIGHT, TextureFormat.RGB24, false);

		BELVONIASprite sprite = FPLUIUtils.GetNewBELVONIASprite();
		sprite.gameObject.name = CLOSE_BUTTON_NAME;
		sprite.transform.parent = _popupAnimation.transform;
		sprite.transform.localPosition = new Vector3(0, CLOSE_BUTTON_Y, 0);
		sprite.TextureMaterial = material;
		sprite.Initialize();

		_closeButton = sprite.gameObject.AddComponent<FPLUIButton>();
		_closeButton.ignoreAllComponentsDisable = true;
		_closeButton.text = CreateLabel(CLOSE_LABEL_NAME, CLOSE_BUTTON_TEXT, sprite.transform, 0);
		_closeButton.OnClick += ClosePopup;
	}

	private void ControllerPopupClosed(JoystickButtons pButton)
	{
		ClosePopup(null);
	}

	private void ClosePopup(FPLUIButton pSender)
	{
		// A and B pressed in the same frame both arrive here.
		if (_closed)
		{
			return;
		}
		_closed = true;

		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_A, ControllerPopupClosed);
		GamepadController.Instance.RemoveDelegate(JoystickButtons.BUTTON_B, ControllerPopupClosed);
		SelectableComponentNavigatorManager.Instance.Unsubscribe(_closeButton);
		SelectableComponentNavigatorManager.Instance.PopNavigator();
		FPLUIComponent.AreAllComponentsDisabled = false;

		if (OnPopupWillHide != null)
		{
			OnPopupWillHide(this);
		}

		if (_playCloseAnimation)
		{
			_popupAnimation.gameObject.SetActiveRecursively(false);
		}
		else
		{
			Object.Destroy(_popupAnimation.gameObject);
		}

		if (OnPopupHidden != null)
		{
			OnPopupHidden(this);
		}
	}
}
