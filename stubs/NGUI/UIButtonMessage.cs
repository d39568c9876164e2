// Stand-in for the NGUI UI library: UIButtonMessage, a button that sends a message when clicked.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public bool includeChildren;

	// Sends functionName to target (or this object), passing this object as the argument.
	public void OnClick()
	{
		// A disabled image button takes no clicks (NGUI does this by switching off its collider).
		UIImageButton button = GetComponent<UIImageButton>();
		if (!enabled || string.IsNullOrEmpty(functionName) || (button != null && !button.isEnabled))
		{
			return;
		}
		GameObject to = target != null ? target : gameObject;
		if (includeChildren)
		{
			to.BroadcastMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
