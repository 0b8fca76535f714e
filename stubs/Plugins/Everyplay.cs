// Stands in for the Everyplay video recording plugin here: no video is recorded in this build; what it does is printed.
using System;
using System.Globalization;
using UnityEngine;

public static class Everyplay {
	static bool recording;
	public static void StartRecording()
	{
		recording = true;
		Host.Print("video: recording started");
	}
	public static void StopRecording()
	{
		recording = false;
		Host.Print("video: recording stopped");
	}
	public static bool IsRecording() { return recording; }
	public static void SetMetadata(string key, object value) { Host.Print("video: metadata " + key + "=" + Convert.ToString(value, CultureInfo.InvariantCulture)); }
	public static void PlayLastRecording() { Host.Print("video: playing last recording"); }
}
