// Stand-in for the NGUI UI library: UIPanel, a group of widgets sharing an alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
