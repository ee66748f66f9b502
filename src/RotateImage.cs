using UnityEngine;

public class RotateImage : MonoBehaviour
{

    public GameObject LoadingBg;

    // Update is called once per frame
    void Update()
    {
        // Turns 5 degrees clockwise per frame, so speed follows frame rate: 300 degrees per second
        // at 60 fps.
        LoadingBg.transform.Rotate(Vector3.forward * -5);

    }
}
