using System.Collections;
using UnityEngine;

/// <summary>
/// Stands in for the animation clip that the scene gives the two effect prefabs: half a second
/// after an effect appears, the clip's end calls DestroyImage by name, as the clip's event would.
/// </summary>
public class EffectClip : MonoBehaviour
{
	const float Length = 0.5f;

	void Start()
	{
		StartCoroutine(End());
	}

	IEnumerator End()
	{
		yield return new WaitForSeconds(Length);
		SendMessage("DestroyImage");
	}
}
