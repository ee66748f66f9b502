/*
 * Shows end-of-game statistics read from the GuitarGameplay component on the same GameObject. Each
 * Update, gatherStats recomputes the hit percentage into a field, and OnGUI then writes it, the
 * score, the longest streak and every judgement count into the assigned Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameResult : MonoBehaviour {
    public Text Scores;
    public Text HitRates;
    public Text Combos;
    public Text Perfects;
    public Text Greats;
    public Text Goods;
    public Text Bads;
    public Text Misses;


    /// <summary>
    /// Kept as floats so the hit ratio divides without integer truncation.
    /// </summary>
    private float numNotesHit;
    private float numNotesMissed;
    private float totalNotes;
    private float percentageOfHitNotes;

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

        gatherStats();
	}
    private void OnGUI()
    {
        // "#,0" groups digits, so 12345 shows as 12,345 with the culture's separator, and 0 as 0.
        Scores.text = (GetComponent<GuitarGameplay>().GetScore()).ToString("#,0");
        HitRates.text = (percentageOfHitNotes).ToString("0");
        Combos.text = (GetComponent<GuitarGameplay>().GetMaximumStreak()).ToString("0");
        Perfects.text= (GetComponent<GuitarGameplay>().GetNumPerfect()).ToString("0");
        Greats.text = (GetComponent<GuitarGameplay>().GetNumGreat()).ToString("0");
        Goods.text = (GetComponent<GuitarGameplay>().GetNumGood()).ToString("0");
        Bads.text = (GetComponent<GuitarGameplay>().GetNumBad()).ToString("0");
        Misses.text = (GetComponent<GuitarGameplay>().GetNumMiss()).ToString("0");
    
    }
    private void gatherStats()
    {
        numNotesHit = GetComponent<GuitarGameplay>().GetNumNotesHit();
        numNotesMissed = GetComponent<GuitarGameplay>().GetNumNotesMissed();
        totalNotes = numNotesHit + numNotesMissed;
        // Floors rather than rounds, so 2 hits and 1 miss give 66.67 shown as 66; with nothing
        // judged yet the zero check shows 0 instead of dividing zero by zero.
        percentageOfHitNotes = totalNotes == 0 ? 0 : Mathf.Floor((numNotesHit / totalNotes) * 100);
    }
}
