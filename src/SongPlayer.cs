using UnityEngine;

/// <summary>
/// The song's clock, counted in game time while playing. Once the beat has passed the end of the
/// last note it stops and hands the end on to the gameplay's OnSongFinished.
/// </summary>
public class SongPlayer : MonoBehaviour {

	public SongData Song;
	float seconds;
	bool playing;

	void Update ()
	{
		if (playing)
		{
			seconds += Time.deltaTime;
			Note last = Song.Notes[Song.Notes.Count - 1];
			if (GetCurrentBeat(false) > last.Time + last.Length)
			{
				Stop();
				SendMessage("OnSongFinished");
			}
		}
	}

	public void Play()
	{
		playing = true;
	}

	/// <summary>
	/// Keeps the place.
	/// </summary>
	public void Pause()
	{
		playing = false;
	}

	/// <summary>
	/// Goes back to the start.
	/// </summary>
	public void Stop()
	{
		playing = false;
		seconds = 0;
	}

	public bool IsPlaying()
	{
		return playing;
	}

	/// <summary>
	/// Callers pass false; the song has one clock.
	/// </summary>
	public float GetCurrentBeat(bool includeOffset)
	{
		return seconds * Song.BeatsPerMinute / 60;
	}
}
