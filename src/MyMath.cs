/// <summary>
/// Converts beats to seconds: 8 beats at 120 BPM give 4 seconds.
/// </summary>
public static class MyMath {

	public static float BeatsToSeconds(float beats, float beatsPerMinute)
	{
		return beats * 60 / beatsPerMinute;
	}
}
