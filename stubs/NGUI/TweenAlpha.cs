// Stand-in for the NGUI UI library: TweenAlpha, fading the panel or widget on its object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get
		{
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null)
			{
				return panel.alpha;
			}
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.alpha : 0f;
		}
		set
		{
			UIPanel panel = GetComponent<UIPanel>();
			UIWidget widget = GetComponent<UIWidget>();
			if (panel != null)
			{
				panel.alpha = value;
			}
			else if (widget != null)
			{
				widget.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor)
	{
		alpha = from * (1f - factor) + to * factor;
	}

	/// <summary>
	/// Unlike NGUI, this Begin does not set alpha at once when duration is zero or less.
	/// </summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		return comp;
	}
}
