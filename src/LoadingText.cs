using UnityEngine.UI;
using UnityEngine;

public class LoadingText : MonoBehaviour
{
 

    public Text loading;
    public string[] TextArray;

    /// <summary>
    /// Float index advancing 5 per second; rounding gives each entry about 0.2 s, first and last
    /// half that.
    /// </summary>
    private float index=0;

    private float speed=5;

    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        loading.text = TextArray[Mathf.RoundToInt(index)];
        index += speed * Time.deltaTime;
        if(index>(TextArray.Length-1))
        {
            index = 0;
        }

    }


   

}
