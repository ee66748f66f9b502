/// <summary>
/// One note of a chart: the beat it is played on, its string (0 to 2) and how many beats it is
/// held, 0 for a tap.
/// </summary>
public class Note {

	public float Time;
	public int StringIndex;
	public float Length;
}
