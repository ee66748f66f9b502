/*
 * Shows the assigned options panel when the pause button calls openOption.
 */
using UnityEngine;

public class OpenOptions : MonoBehaviour {

	public GameObject optionsPanel;

	public void openOption()
	{
		optionsPanel.SetActive(true);
	}
}
