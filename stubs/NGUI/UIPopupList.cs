// Stand-in for the NGUI UI library: UIPopupList, a drop-down list that reports a new selection.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";

	string mSelection;

	// A changed selection is sent as functionName(newValue) to eventReceiver.
	public string selection
	{
		get { return mSelection; }
		set
		{
			if (mSelection == value)
			{
				return;
			}
			mSelection = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mSelection, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
