using UnityEngine;

[ExecuteInEditMode]
public class WidgetStretch : MonoBehaviour
{

	public float extraMultiplier = 1;
	// Use this for initialization
	void Start ()
	{
	}
		
	// Update is called once per frame
	void Update ()
	{
		Vector3 t = transform.localScale;
		float ratio = (float)Screen.width / (float)Screen.height;
		// Width is 1536 units per unit of aspect ratio, e.g. 16:9 gives about 2730.7 times
		// extraMultiplier; height is left unchanged.
		t.x = GUIUtils.GUIHeight*ratio*extraMultiplier;
		transform.localScale = t;
	}
}
