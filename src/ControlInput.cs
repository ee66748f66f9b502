using UnityEngine;

/// <summary>
/// Reads the keys of the three strings, objects "StringButton1" to "StringButton3".
/// </summary>
public class ControlInput : MonoBehaviour {

	public StringButton GetStringButton(int stringIndex)
	{
		return GameObject.Find("StringButton" + (stringIndex + 1)).GetComponent<StringButton>();
	}

	public bool WasButtonJustPressed(int stringIndex)
	{
		return Input.GetKeyDown(GetStringButton(stringIndex).Key);
	}

	public bool IsButtonPressed(int stringIndex)
	{
		return Input.GetKey(GetStringButton(stringIndex).Key);
	}
}
