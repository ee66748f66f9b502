/*
 * Fills a slider in proportion to the many-miss count on the object named Guitar, measured against
 * a cap that Start picks from the level mode: 0 gives 40, 3 gives 20 and 6 gives 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManyMissSlider : MonoBehaviour
{
    public Slider manyMissSlider;
    private float minRange;
    private float maxRange;
    private float currentRange;
    private float ratio;
    private int gamePlayLv;

    // Start is called before the first frame update
    void Start()
    {
        gamePlayLv = MenuGameView.LevelMode;
        minRange = 0;
        if (gamePlayLv == 0) {
            maxRange = 40;
        }
        else if(gamePlayLv==3)
        {
            maxRange = 20;
        }
        else if(gamePlayLv==6)
        {
            maxRange = 10;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The check uses the count read on the previous frame, so once it passes maxRange the
        // slider stops updating; at level 3, a count of 5 gives 0.25.
        if(currentRange<=maxRange&&currentRange>=minRange)
        {
            currentRange = GameObject.Find("Guitar").GetComponent<GuitarGameplay>().GetNumManyMiss();
            ratio = currentRange / maxRange;
            manyMissSlider.value = ratio;
        }
    }
}
