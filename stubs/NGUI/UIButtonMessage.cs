// Stand-in for the NGUI UI library: UIButtonMessage, a button that sends a message when clicked,
// pressed or released, as its trigger says.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	public void OnClick()
	{
		if (trigger == Trigger.OnClick)
		{
			Send();
		}
	}

	// The UI sends OnPress(true) when the button is pressed and OnPress(false) when it is let go.
	void OnPress(bool isPressed)
	{
		if (isPressed ? trigger == Trigger.OnPress : trigger == Trigger.OnRelease)
		{
			Send();
		}
	}

	// Sends functionName to target (or this object), passing this object as the argument.
	void Send()
	{
		// A disabled image button takes no clicks (NGUI does this by switching off its collider).
		UIImageButton button = GetComponent<UIImageButton>();
		if (!enabled || string.IsNullOrEmpty(functionName) || (button != null && !button.isEnabled))
		{
			return;
		}
		GameObject to = target != null ? target : gameObject;
		to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
