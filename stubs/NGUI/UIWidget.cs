// Stand-in for the NGUI UI library: UIWidget, the base of everything drawn (colour and alpha).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	// Alpha as drawn: the widget's own times that of the nearest panel above it.
	float finalAlpha
	{
		get
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIPanel panel = t.GetComponent<UIPanel>();
				if (panel != null)
				{
					return alpha * panel.alpha;
				}
			}
			return alpha;
		}
	}

	public bool isVisible
	{
		get { return enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f; }
	}
}
