using System.Collections.Generic;
using UnityEngine;

public class NoteList : MonoBehaviour
{
    /// <summary>
    /// 放置總面數
    /// </summary>
    public List<GameObject> NoteObjects;

    // Start is called before the first frame update
    public void Start()
    {

    
    }
    
    // Update is called once per frame
    void Update()
    {

        // Logs the count every frame.
        Debug.Log(NoteObjects.Count);




    }
    /// <summary>
    /// 加入Note到list
    /// </summary>
    /// <param name="obj"></param>
    public void AddNote(GameObject obj)
    {
        // Appends without checking for duplicates, so the same object can be listed twice.
        NoteObjects.Add(obj);
    }
}
