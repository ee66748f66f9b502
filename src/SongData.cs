using System.Collections.Generic;

/// <summary>
/// A song's chart: its tempo and its notes in playing order.
/// </summary>
public class SongData {

	public float BeatsPerMinute;
	public List<Note> Notes = new List<Note>();
}
