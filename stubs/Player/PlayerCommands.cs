// Stand-in for the player's hands and eyes on the Unity player: typed commands become mouse, key,
// gamepad and tilt input for the engine stand-in, and `look` reads what the screen shows. The host
// (Program.cs) and tests drive the game through the same Boot and Run calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class PlayerCommands
{
	private const int DRAG_STEPS = 10;

	// What the Unity player does before the first scene: paths, screen, platform, plug-ins, scenes.
	public static void Boot(string persistentDataPath, string resourcesPath = null)
	{
		Directory.CreateDirectory(persistentDataPath);
		EngineHost.Reset(persistentDataPath, resourcesPath ?? Path.Combine(AppContext.BaseDirectory, "Resources"));
		EngineHost.SetScreen(1280, 720);
		EngineHost.Platform = PlatformFor(BuildDefinitions.CurrentTargetPlatform);
		// The machine's UI language (from LANG on Linux): "French (France)" gives French; English where the engine has no such language.
		SystemLanguage language;
		EngineHost.Language = Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out language) ? language : SystemLanguage.English;
		PluginStandIns.Register();
		Scenes.Register();
		Application.LoadLevel(Scenes.BOOT_SCENE);
		EngineHost.Frame();
	}

	public static RuntimePlatform PlatformFor(BuildDefinitions.TargetPlatform target)
	{
		switch (target)
		{
		case BuildDefinitions.TargetPlatform.iOS:
			return RuntimePlatform.IPhonePlayer;
		case BuildDefinitions.TargetPlatform.StandalonePC:
			return RuntimePlatform.WindowsPlayer;
		case BuildDefinitions.TargetPlatform.StandaloneMac:
			return RuntimePlatform.OSXPlayer;
		default:
			return RuntimePlatform.Android;
		}
	}

	// Runs one command line; returns false on `quit`. Unknown commands are reported, not run.
	public static bool Run(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}
		switch (words[0])
		{
		case "tap":
			Tap(At(words[1]));
			break;
		case "drag":
			Drag(At(words[1]), new Vector3(Number(words[2]), Number(words[3]), 0));
			break;
		case "key":
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
			EngineHost.SetKey(key, true);
			EngineHost.Frame();
			if (words.Length > 2)
			{
				EngineHost.RunSeconds(Number(words[2]));
			}
			EngineHost.SetKey(key, false);
			EngineHost.Frame();
			break;
		case "button":
			// Button names may hold spaces ("Amazon DpadCenter"); a last number is the seconds it is held.
			float held = 0;
			bool timed = words.Length > 2 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out held);
			string button = string.Join(" ", words, 1, words.Length - (timed ? 2 : 1));
			EngineHost.SetButton(button, true);
			EngineHost.Frame();
			if (timed)
			{
				EngineHost.RunSeconds(held);
			}
			EngineHost.SetButton(button, false);
			EngineHost.Frame();
			break;
		case "axis":
			// Axis names may hold spaces ("P1 Vertical"); the axis keeps its value until set again.
			EngineHost.SetAxis(string.Join(" ", words, 1, words.Length - 2), Number(words[words.Length - 1]));
			EngineHost.Frame();
			break;
		case "pad":
			// A pad plugged in under its joystick name (the game looks for pads every five seconds), or none.
			string pad = string.Join(" ", words, 1, words.Length - 1);
			EngineHost.JoystickNames = pad == "off" ? new string[0] : new string[] { pad };
			EngineHost.Frame();
			break;
		case "moga":
			Moga_ControllerManager.Connected = words[1] == "on";
			EngineHost.Frame();
			break;
		case "amazon":
			// The Fire TV controller connected: the remote, the gamepad or neither.
			AmazonInputBinding.RemoteConnected = words[1] == "remote";
			AmazonInputBinding.ControllerConnected = words[1] == "gamepad";
			EngineHost.Frame();
			break;
		case "signin":
			SignInService.Default.UserName = string.Join(" ", words, 1, words.Length - 1);
			SignInService.Default.SignedIn = true;
			break;
		case "signout":
			SignInService.Default.SignedIn = false;
			break;
		case "type":
			// The text field in the named object (as `look` lists it) takes the text when it is next drawn.
			GameObject field = GameObject.Find(words[1]);
			if (field == null)
			{
				throw new ArgumentException("no active object named " + words[1]);
			}
			EngineHost.Type(field.GetComponentInChildren<FPLUITextInput>().gameObject, string.Join(" ", words, 2, words.Length - 2));
			EngineHost.Frame();
			break;
		case "tilt":
			// Sideways tilt of a device held in landscape: along the device's long (y) axis, positive to the right.
			EngineHost.Acceleration = new Vector3(0, Number(words[1]), -1);
			EngineHost.Frame();
			break;
		case "wait":
			EngineHost.RunSeconds(Number(words[1]));
			break;
		case "look":
			Console.Write(Look());
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("unknown command: " + words[0] + " (tap, drag, key, button, axis, pad, moga, amazon, tilt, signin, signout, type, wait, look, quit)");
			break;
		}
		return true;
	}

	// The current screen and the text of every visible label (in the scene's roots, the menu manager,
	// the current screen and what shows over it: what the player sees), and the text fields' values.
	public static string Look()
	{
		StringBuilder text = new StringBuilder("screen: " + MenuManager.saveScreen + "\n");
		List<GameObject> roots = new List<GameObject>(Scenes.Roots);
		GameObject menu = GameObject.FindGameObjectWithTag(Definitions.MENU_CONTROLLER_TAG);
		if (menu != null)
		{
			roots.Add(menu);
			Component screen = (Component)typeof(MenuManager).GetField("_currentScreen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu.GetComponent<MenuManager>());
			if (screen)
			{
				text.Append("  (" + screen.name + ")\n");
				roots.Add(screen.gameObject);
			}
		}
		foreach (GameObject root in roots)
		{
			Labels(text, root);
		}
		// What shows over the screen: a popup, the store's popup, the achievement banner, a server message (the promo
		// image, the update prompt) and the controls screen's panel with its text fields.
		GameObject update = GameObject.Find("update_button");
		foreach (GameObject shown in new GameObject[] { GameObject.Find("pb_popup"), GameObject.Find("pb_store_popup(Clone)"), GameObject.Find("bannerController"),
			GameObject.Find("promo_sprite"), update ? update.transform.root.gameObject : null, GameObject.Find("pb_controls_debug_panel(Clone)"), GameObject.Find("pb_tuning_debug_panel(Clone)") })
		{
			if (shown)
			{
				text.Append("  [" + shown.name + "]\n");
				Labels(text, shown);
			}
		}
		return text.ToString();
	}

	private static void Labels(StringBuilder text, GameObject root)
	{
		if (!root)
		{
			return;
		}
		foreach (BELVONIAText label in root.GetComponentsInChildren<BELVONIAText>())
		{
			if (Visible(label))
			{
				text.Append("  " + label.name + ": " + label.Text + "\n");
			}
		}
		foreach (TextMesh label in root.GetComponentsInChildren<TextMesh>())
		{
			text.Append("  " + label.name + ": " + label.text + "\n");
		}
		foreach (GUIText label in root.GetComponentsInChildren<GUIText>())
		{
			text.Append("  " + label.name + ": " + label.text + "\n");
		}
		foreach (DebugPairParameter pair in root.GetComponentsInChildren<DebugPairParameter>())
		{
			text.Append("  " + pair.name + " (field): " + pair.inputText.Text + "\n");
		}
	}

	private static bool Visible(Component label)
	{
		return label.renderer == null || label.renderer.enabled;
	}

	// Screen position of an object (through the camera that renders it) or of "x,y".
	public static Vector3 At(string target)
	{
		string[] xy = target.Split(',');
		if (xy.Length == 2)
		{
			return new Vector3(Number(xy[0]), Number(xy[1]), 0);
		}
		GameObject go = GameObject.Find(target);
		if (go == null)
		{
			throw new ArgumentException("no active object named " + target);
		}
		Vector3 point = CameraFor(go).WorldToScreenPoint(go.transform.position);
		return new Vector3(point.x, point.y, 0);
	}

	// UI objects and sprites hit-test through the 2D camera (Camera.main, as BELVONIASprite.HitTest does); the lane is
	// seen by the in-game "Main Camera".
	private static Camera CameraFor(GameObject go)
	{
		GameObject inGame = GameObject.FindGameObjectWithTag(Definitions.MAIN_CAMERA);
		if (go.layer == LayerMask.NameToLayer("UI") || go.GetComponentInChildren<BELVONIASprite>() || inGame == null)
		{
			return Camera.main;
		}
		return inGame.GetComponent<Camera>();
	}

	public static void Tap(Vector3 position)
	{
		EngineHost.SetMousePosition(position);
		EngineHost.Frame();
		EngineHost.SetMouseButton(0, true);
		EngineHost.Frame();
		EngineHost.SetMouseButton(0, false);
		EngineHost.Frame();
	}

	public static void Drag(Vector3 from, Vector3 offset)
	{
		EngineHost.SetMousePosition(from);
		EngineHost.SetMouseButton(0, true);
		EngineHost.Frame();
		for (int i = 1; i <= DRAG_STEPS; i++)
		{
			EngineHost.SetMousePosition(from + offset * ((float)i / DRAG_STEPS));
			EngineHost.Frame();
		}
		EngineHost.SetMouseButton(0, false);
		EngineHost.Frame();
	}

	private static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
