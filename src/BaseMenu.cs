/*
 * Stores a GUI skin; ShowMenu and HideMenu set the protected visibility flag.
 */
using UnityEngine;

public class BaseMenu : MonoBehaviour {

	public GUISkin CustomSkin;
	protected bool isVisible;

	public void ShowMenu()
	{
		isVisible = true;
	}

	public void HideMenu()
	{
		isVisible = false;
	}
}
