// Stand-in for the NGUI UI library: UICheckbox, an on/off toggle (the game polls isChecked).
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public bool isChecked = true;
}
