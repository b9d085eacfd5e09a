// Stand-in for the Unity player executable: the shortest host that does the player's part and no
// more. It sets the engine stand-in up (kept data folder, Resources, screen, platform from the build
// settings, plug-ins, scenes), loads the boot scene, then reads typed commands (PlayerCommands) from
// stdin until `quit` or the end of input. The game logs to the console through Debug.Log.
//   dotnet run --project stubs/Player [< commands.txt]      data folder: $BOWLING_DATA or ~/.bowling-player
using System;
using System.IO;

public static class Program
{
	public static int Main()
	{
		string dataPath = Environment.GetEnvironmentVariable("BOWLING_DATA");
		if (string.IsNullOrEmpty(dataPath))
		{
			dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bowling-player");
		}
		PlayerCommands.Boot(dataPath);
		PlayerCommands.Run("wait 2");

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				if (!PlayerCommands.Run(line))
				{
					break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine(line + ": " + e.Message);
			}
		}
		return 0;
	}
}
