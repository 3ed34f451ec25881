// Stand-in for the Everyplay screen-recording service, not the service: it keeps whether a recording
// runs and prints what it would play.
using System;

public static class Everyplay
{
    static bool recording;

    public static void StartRecording() => recording = true;
    public static void StopRecording() => recording = false;
    public static bool IsRecording() => recording;
    public static void SetMaxRecordingMinutesLength(int minutes) { }
    public static void SetMetadata(string key, object value) { }
    public static void PlayLastRecording() => Console.WriteLine("playing the last recording");
}
