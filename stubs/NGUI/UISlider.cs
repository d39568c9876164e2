// Stand-in for the NGUI UI library: UISlider, a bar showing a 0..1 value.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
