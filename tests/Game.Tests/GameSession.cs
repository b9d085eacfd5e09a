// Starts the game as the host (stubs/Player) does, in a fresh data folder, with the game's static
// state put back to what it was before the first start, so each test begins from a clean install.
using System.Collections;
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
	// resourcesPath, when given, replaces the shipped Resources folder.
	public static string Start(string settingsXml = null, string resourcesPath = null)
	{
		RestoreStatics();
		string data = Directory.CreateTempSubdirectory("bowling-test").FullName;
		if (settingsXml != null)
		{
			File.WriteAllText(Path.Combine(data, "F2UBuildSettings.xml"), settingsXml);
		}
		PlayerCommands.Boot(data, resourcesPath);
		PlayerCommands.Run("wait 2");
		return data;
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
