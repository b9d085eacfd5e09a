// Stand-in for the game's message server, which cannot be had, and for the analytics collector.
// GET / (any query) answers the JSON array of the *.json message files in the folder, in file-name
// order, with "{server}" in them replaced by this server's base address (so a message can point at
// an image served here); /collect... is answered 200 and its full address kept (and printed, as every
// request is); any other path serves the folder's file of that name.
using System.Net;
using System.Net.Sockets;
using System.Text;

public sealed class MessageServerHost : IDisposable
{
	private readonly HttpListener _listener = new HttpListener();
	private readonly string _folder;
	private readonly List<string> _collected = new List<string>();

	public int Port { get; }
	public string BaseUrl { get; }

	public IReadOnlyList<string> Collected
	{
		get { lock (_collected) return _collected.ToArray(); }
	}

	private MessageServerHost(string folder, int port)
	{
		_folder = Path.GetFullPath(folder);
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		Port = port;
		BaseUrl = "http://127.0.0.1:" + port + "/";
		_listener.Prefixes.Add(BaseUrl);
		_listener.Start();
		_ = Serve();
	}

	public static MessageServerHost Start(string folder, int port = 0)
	{
		return new MessageServerHost(folder, port);
	}

	private async Task Serve()
	{
		while (_listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await _listener.GetContextAsync(); }
			catch (Exception) { return; }
			try { Answer(context); }
			catch (Exception e) { Console.Error.WriteLine(e.Message); context.Response.StatusCode = 500; }
			context.Response.Close();
		}
	}

	private void Answer(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath;
		string url = "http://127.0.0.1:" + Port + context.Request.RawUrl;
		HttpListenerResponse response = context.Response;
		byte[] body;
		if (path == "/")
		{
			IEnumerable<string> messages = Directory.GetFiles(_folder, "*.json").OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => File.ReadAllText(f).Trim().Replace("{server}", BaseUrl));
			body = Encoding.UTF8.GetBytes("[" + string.Join(",", messages) + "]");
			response.ContentType = "application/json";
		}
		else if (path.StartsWith("/collect"))
		{
			lock (_collected) _collected.Add(url);
			body = Array.Empty<byte>();
		}
		else
		{
			string file = Path.Combine(_folder, Path.GetFileName(Uri.UnescapeDataString(path)));
			body = File.Exists(file) ? File.ReadAllBytes(file) : null;
			response.StatusCode = body == null ? 404 : 200;
			response.ContentType = file.EndsWith(".png") ? "image/png" : file.EndsWith(".json") ? "application/json" : "application/octet-stream";
		}
		Console.WriteLine(context.Request.HttpMethod + " " + url + " -> " + response.StatusCode);
		if (body != null)
		{
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
		}
	}

	public void Dispose()
	{
		_listener.Close();
	}
}
