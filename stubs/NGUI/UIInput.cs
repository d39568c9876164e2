// Stand-in for the NGUI UI library: UIInput, a text entry field.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string mText = string.Empty;

	public string text
	{
		get { return mText; }
		set { mText = value ?? string.Empty; }
	}
}
