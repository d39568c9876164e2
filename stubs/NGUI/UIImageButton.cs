// Stand-in for the NGUI UI library: UIImageButton, a button drawn by a sprite that can be disabled.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public bool isEnabled = true;
}
