// Stand-in for the NGUI UI library: UIFilledSprite, a sprite drawn filled to a fraction.
using UnityEngine;

public class UIFilledSprite : UISprite
{
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
