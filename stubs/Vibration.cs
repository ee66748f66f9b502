// Stand-in for the phone's vibrator: prints how long it would vibrate.
using System;

public static class Vibration
{
	public static void Vibrate(long milliseconds)
	{
		Console.WriteLine("[vibration] would vibrate for " + milliseconds + " ms");
	}
}
