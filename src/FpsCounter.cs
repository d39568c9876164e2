/*
 * Counts frames over roughly one-second real-time windows and shows the last count as FPS in a
 * top-left label that F7 toggles on and off.
 */
using UnityEngine;

public class FpsCounter : MonoBehaviour
{
	int frame;
	double frameStartTime;
	float fps;
	bool bShow;

	// Use this for initialization
	void Start () {
		frameStartTime = Time.realtimeSinceStartup;
		bShow = true;
	}
	
	// Update is called once per frame
	void Update () {
		frame++;
		if(Time.realtimeSinceStartup - frameStartTime > 1f)
		{
			// The raw frame count stands as the rate, since the window is just over one second.
			fps = frame;
			frame = 0;
			frameStartTime = Time.realtimeSinceStartup;
		}
		
		if(Input.GetKeyDown(KeyCode.F7))
		{
			if(bShow==true)
				bShow = false;
			else
				bShow = true;
		}
	}
	
	void OnGUI()
	{
		if(bShow == true)
			GUI.Label(new Rect(0,0,200,20), "FPS : " + fps.ToString("f2"));	
	}
}
