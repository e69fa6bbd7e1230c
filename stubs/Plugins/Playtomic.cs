// Stand-in for the Playtomic analytics plug-in (an online service not available here): it keeps and
// prints what it is sent; Link.Open opens the address through the engine.
using System.Collections.Generic;
using UnityEngine;

public static class Playtomic
{
	// Every call received, in order, as "Kind: arguments".
	public static readonly List<string> Sent = new List<string>();

	static void Keep(string entry)
	{
		Sent.Add(entry);
		EngineHost.Output("[playtomic] " + entry);
	}

	public static void Initialize(long gameId, string guid, string apiKey) { Keep("Initialize: " + gameId + ", " + guid); }

	public static class Log
	{
		public static void View() { Keep("View"); }
		public static void CustomMetric(string name, string group) { Keep("CustomMetric: " + name + ", " + group); }
		public static void LevelCounterMetric(string name, string level) { Keep("LevelCounterMetric: " + name + ", " + level); }
	}

	public static class Link
	{
		public static void Open(string url, string name, string group)
		{
			Keep("Link: " + url + ", " + name + ", " + group);
			Application.OpenURL(url);
		}
	}
}
