// Stand-in for the game's message server: command-line start of MessageServerHost.
// Usage: dotnet run --project stubs/MessageServer -- [--port 8765] [--folder <dir>]
// Port 0 picks a free port; the first line printed is "listening on <base address>".
int port = 8765;
string folder = Path.Combine(AppContext.BaseDirectory, "messages");
for (int i = 0; i + 1 < args.Length; i += 2)
{
	if (args[i] == "--port") port = int.Parse(args[i + 1]);
	else if (args[i] == "--folder") folder = args[i + 1];
}
using MessageServerHost host = MessageServerHost.Start(folder, port);
Console.WriteLine("listening on " + host.BaseUrl);
Thread.Sleep(Timeout.Infinite);
