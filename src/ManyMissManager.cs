/*
 * Fills a result screen from the GuitarGameplay component on the same GameObject. Update refreshes
 * the floored hit percentage, and OnGUI writes it with the score, longest streak and judgement
 * counts into the Text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManyMissManager : MonoBehaviour
{
    private float numNotesHit;
    private float numNotesMissed;
    private float totalNotes;
    private float percentageOfHitNotes;

    public Text Score;
    public Text HitRate;
    public Text Combo;
    public Text Perfect;
    public Text Great;
    public Text Good;
    public Text Bad;
    public Text Miss;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        gatherStats();
    }
    private void OnGUI()
    {
        // The "#,#" format writes nothing for a zero value, so a zero score is set to "0"
        // directly, while other scores get grouped digits, such as 12345 as 12,345.
        if (GetComponent<GuitarGameplay>().GetScore() == 0)
        {
            Score.text = (0.ToString());
        }
        else
        {
            Score.text = (GetComponent<GuitarGameplay>().GetScore()).ToString("#,#");
        }
        HitRate.text = (percentageOfHitNotes).ToString("0");
        Combo.text = (GetComponent<GuitarGameplay>().GetMaximumStreak()).ToString("0");
        Perfect.text = (GetComponent<GuitarGameplay>().GetNumPerfect()).ToString("0");
        Great.text = (GetComponent<GuitarGameplay>().GetNumGreat()).ToString("0");
        Good.text = (GetComponent<GuitarGameplay>().GetNumGood()).ToString("0");
        Bad.text = (GetComponent<GuitarGameplay>().GetNumBad()).ToString("0");
        Miss.text = (GetComponent<GuitarGameplay>().GetNumMiss()).ToString("0");

    }
    private void gatherStats()
    {
        numNotesHit = GetComponent<GuitarGameplay>().GetNumNotesHit();
        numNotesMissed = GetComponent<GuitarGameplay>().GetNumNotesMissed();
        totalNotes = numNotesHit + numNotesMissed;
        // For example, 9 hits and 1 miss give 90; an empty total shows 0 instead of dividing by
        // zero.
        percentageOfHitNotes = totalNotes == 0 ? 0 : Mathf.Floor((numNotesHit / totalNotes) * 100);
    }
}
