// Starts the game as the host (stubs/Player) does, in a fresh data folder, with the game's static
// state put back to what it was before the first start, so each test begins from a clean install.
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;

namespace Game.Tests;

public static class GameSession
{
	const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	static List<(FieldInfo field, object value, object contents)> _initial;

	// Takes the snapshot when the test assembly loads, before any test runs game code.
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Snapshot() => RestoreStatics();

	// Boots into the main menu; settingsXml, when given, is the F2UBuildSettings override in the data folder;
	// resourcesPath, when given, replaces the Offline copy of the Resources folder; data, when given, is the
	// data folder of an earlier start (the game starts again on it).
	public static string Start(string settingsXml = null, string resourcesPath = null, string data = null)
	{
		RestoreStatics();
		data ??= Directory.CreateTempSubdirectory("bowling-test").FullName;
		if (settingsXml != null)
		{
			File.WriteAllText(Path.Combine(data, "F2UBuildSettings.xml"), settingsXml);
		}
		PlayerCommands.Boot(data, resourcesPath ?? Offline);
		PlayerCommands.Run("wait 2");
		return data;
	}

	// A player past the tutorial (job 12) starts the game again.
	public static string StartPastTheTutorial(string settingsXml = null, string resources = null)
	{
		string data = Start(settingsXml, resources);
		PlayerPrefs.SetInt(Definitions.TUTORIAL_STATE, (int)TutorialManager.TUTORIAL_STEPS.FISNISHED_STEP);
		PlayerPrefs.Save();
		return Start(settingsXml, resources, data);
	}

	static Socket _closedPort;
	static string _offline;

	// The shipped Resources whose build configuration sends no request to a message server on the shipped port.
	public static string Offline => _offline ??= Resources(null);

	// A copy of the shipped Resources whose build configuration names baseUrl for the message server and the
	// analytics collector; when null, a port that this run keeps bound and closed.
	public static string Resources(string baseUrl)
	{
		if (baseUrl == null)
		{
			_closedPort = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			_closedPort.Bind(new IPEndPoint(IPAddress.Loopback, 0));
			baseUrl = "http://127.0.0.1:" + ((IPEndPoint)_closedPort.LocalEndPoint).Port + "/";
		}
		string shipped = Path.Combine(AppContext.BaseDirectory, "Resources");
		string copy = Directory.CreateTempSubdirectory("bowling-resources").FullName;
		foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(copy, Path.GetRelativePath(shipped, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		string config = Path.Combine(copy, "Xmls", "Build_configuration.xml");
		File.WriteAllText(config, File.ReadAllText(config).Replace("http://127.0.0.1:8765/", baseUrl));
		return copy;
	}

	public static string Settings(string platform, string buildType) =>
		$"<Settings><General><Version value=\"1.0.0\" /><TargetPlatform value=\"{platform}\" /><BuildType value=\"{buildType}\" /></General></Settings>";

	public static void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			PlayerCommands.Run(command);
		}
	}

	public static void RestoreStatics()
	{
		if (_initial == null)
		{
			_initial = new List<(FieldInfo, object, object)>();
			foreach (Type type in typeof(MenuManager).Assembly.GetTypes())
			{
				if (type.ContainsGenericParameters)
				{
					continue;
				}
				foreach (FieldInfo field in type.GetFields(Statics))
				{
					if (!field.IsLiteral)
					{
						object value = field.GetValue(null);
						object contents = value is IDictionary d ? d.Cast<DictionaryEntry>().ToList() : value is IList l && !l.IsFixedSize ? l.Cast<object>().ToList() : null;
						_initial.Add((field, value, contents));
					}
				}
			}
			return;
		}
		foreach (var (field, value, contents) in _initial)
		{
			if (!field.IsInitOnly)
			{
				field.SetValue(null, value);
			}
			if (value is IDictionary dictionary)
			{
				dictionary.Clear();
				foreach (DictionaryEntry entry in (List<DictionaryEntry>)contents)
				{
					dictionary[entry.Key] = entry.Value;
				}
			}
			else if (value is IList list && !list.IsFixedSize)
			{
				list.Clear();
				foreach (object item in (List<object>)contents)
				{
					list.Add(item);
				}
			}
		}
	}
}
