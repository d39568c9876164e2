// Stand-in for the NGUI UI library: UIInput, a text entry field that shows its text on its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	string mText = string.Empty;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? string.Empty;
			if (label != null)
			{
				label.text = mText;
			}
		}
	}
}
