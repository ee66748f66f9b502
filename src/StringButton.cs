using UnityEngine;

/// <summary>
/// One of the three strings: its color and the key that plays it.
/// </summary>
public class StringButton : MonoBehaviour {

	public Color Color;
	public KeyCode Key;
}
