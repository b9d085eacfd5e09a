/*
 * Checks the analytics tracker. Tracker.Initialize takes the collector URL, app name, version,
 * visitor id, session id and an optional app version. CreateEventTracker then gives an event
 * tracker that collects dimensions and measures and turns them into a URL carrying an action and a
 * JSON data parameter. Decode reads that URL back. Each test calls Initialize, or
 * ClearInitialization then Initialize, before it uses the tracker.
 */
using System.Text.Json;
using System.Web;
using ValdeFen.Analytics;
using ValdeFen.Analytics.Exceptions;

namespace Game.Tests;

public class AnalyticsTrackerTests
{
	const string Session = "{0f8fad5b-d9cb-469f-a165-70867728950e}";

	/// <summary>
	/// Gets the action from the query string and parses the data parameter as JSON, whose root
	/// holds app, v, vt and evt.
	/// </summary>
	static JsonElement Decode(string url, out string action)
	{
		var query = HttpUtility.ParseQueryString(new Uri(url).Query);
		action = query["action"];
		return JsonDocument.Parse(query["data"]).RootElement;
	}

	[Fact]
	public void EventTrackerCarriesItsDimensionsAndMeasures()
	{
		Tracker.Initialize("http://127.0.0.1:1/collect", "Bowling", "7", "visitor-1", Session, "1.0.0");
		var tracker = Tracker.CreateEventTracker("Game", "End");
		tracker.AddVisitorDimension("lang", "English");
		tracker.AddDimension("mode", "single");
		tracker.AddMeasure("score", 187.5f);

		var url = tracker.GetTrackingUrl();
		Assert.StartsWith("http://127.0.0.1:1/collect?action=ev&data=", url);
		var json = Decode(url, out var action);
		Assert.Equal("ev", action);
		Assert.Equal("Bowling", json.GetProperty("app").GetString());
		Assert.Equal("1.0.0", json.GetProperty("v").GetString());
		// Visitor dimensions go under vt.vtor, while event dimensions and measures go under evt.
		var visit = json.GetProperty("vt");
		Assert.Equal("visitor-1", visit.GetProperty("vtor").GetProperty("id").GetString());
		Assert.Equal(Session, visit.GetProperty("sess").GetProperty("id").GetString());
		Assert.Contains("English", visit.GetProperty("vtor").GetRawText());
		var evt = json.GetProperty("evt");
		Assert.Equal("Game", evt.GetProperty("ect").GetString());
		Assert.Equal("End", evt.GetProperty("ac").GetString());
		Assert.Contains("single", evt.GetRawText());
		Assert.Contains("187.5", evt.GetRawText());
	}

	[Fact]
	public void ErrorPaths()
	{
		Tracker.ClearInitialization();
		Assert.Throws<NotInitializedException>(() => Tracker.CreateEventTracker("c", "a"));

		// The session must parse as a GUID, and the collector URL must have no query, since the
		// tracker adds ?action= itself.
		Assert.Throws<FormatException>(() => Tracker.Initialize("http://127.0.0.1:1/c", "A", "1", "v", "not-a-guid"));
		Assert.Throws<ArgumentException>(() => Tracker.Initialize("http://127.0.0.1:1/c?x=1", "A", "1", "v", Session));

		Tracker.Initialize("http://127.0.0.1:1/c", "A", "1", "v", Session);
		Assert.Throws<ArgumentException>(() => Tracker.CreateEventTracker(" ", "a"));
		Assert.Throws<ArgumentException>(() => Tracker.CreateEventTracker("c", ""));

		var tracker = Tracker.CreateEventTracker("c", "a");
		// Dimensions d0 to d4 are accepted, so a sixth one (d5) throws.
		for (var i = 0; i < 5; i++)
		{
			tracker.AddDimension("d" + i, "x");
		}
		Assert.Throws<ArgumentException>(() => tracker.AddDimension("d5", "x"));
	}
}
