// Stand-in for Unity's UI and its events (UnityEngine.UI, UnityEngine.Events): only the members
// that the game's scripts call. Nothing is drawn; a click is the host calling onClick.Invoke().
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
			{
				call();
			}
		}
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in listeners.ToArray())
			{
				call(arg0);
			}
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class Button : MonoBehaviour
	{
		public readonly UnityEvent onClick = new UnityEvent();
	}

	public class Slider : MonoBehaviour
	{
		public enum Direction { LeftToRight }

		float sliderValue;

		public float minValue = 0;
		public float maxValue = 1;
		public Direction direction;
		public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();

		// Kept within minValue..maxValue; the listeners hear of each change.
		public float value
		{
			get { return sliderValue; }
			set
			{
				float clamped = Mathf.Clamp(value, minValue, maxValue);
				if (clamped != sliderValue)
				{
					sliderValue = clamped;
					onValueChanged.Invoke(clamped);
				}
			}
		}
	}
}
