// Stand-in for the UI toolkit: labels, sprites, buttons, grids, progress bars and sliders keep
// what they would show; a button made not enabled turns its object's collider off, so taps no
// longer reach it (touches are delivered by Engine.Tap).
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;

	public void MarkAsChanged() { }
}

public class UIButton : MonoBehaviour
{
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;

	public bool isEnabled
	{
		get { return enabled && (collider == null || collider.enabled); }
		set
		{
			if (collider != null) collider.enabled = value;
			enabled = value;
		}
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 100f;

	public void AddChild(Transform child) { child.parent = transform; }

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
			child.localPosition = new Vector3(0f, -cellHeight * i++, 0f);
	}
}

public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback callback;

	private EventDelegate(Callback callback) { this.callback = callback; }

	public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }

	internal void Execute() { callback(); }
}

public class UIProgressBar : UIWidget
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] private float barValue = 1f;

	public float value
	{
		get { return barValue; }
		set
		{
			barValue = Mathf.Clamp01(value);
			UIProgressBar previous = current;
			current = this;
			foreach (EventDelegate d in onChange.ToArray()) d.Execute();
			current = previous;
		}
	}
}

public class UISlider : UIProgressBar { }
