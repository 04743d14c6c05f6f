// Stand-in for the Everyplay recording service: nothing is recorded; each call prints what it does.
using System;
using System.Collections.Generic;
using System.Linq;

public static class Everyplay
{
	static readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

	public static bool IsSupported()
	{
		return true;
	}

	public static void StartRecording()
	{
		Console.WriteLine("recording started");
	}

	public static void SetMetadata(string key, object value)
	{
		metadata[key] = value;
	}

	public static void StopRecording()
	{
		Console.WriteLine("recording stopped");
	}

	public static void ShowSharingModal()
	{
		Console.WriteLine("sharing the recording: " + string.Join(", ", metadata.Select(m => m.Key + " " + m.Value)));
	}
}
