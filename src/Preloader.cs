/*
 * Shows the loading screen and moves to the next build scene once that scene is streamable and at
 * least minWaitTime has passed. On web players it updates the label with the stream percentage,
 * and a click during the first three seconds opens the Branding link.
 */
using System.Collections ;
using UnityEngine ;

public class Preloader : MonoBehaviour {
		
	public float minWaitTime ;
	
	public UILabel laodingLabel ;
	
	public UISprite a10Tween ;
	public UISprite minevelTween ;
	
	void Awake()
	{
		// Desktop standalone builds reuse the other sprite and its scale, and wait only one
		// second.
		if( Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.WindowsPlayer ){
			a10Tween.spriteName = minevelTween.spriteName ;
			a10Tween.transform.localScale = minevelTween.transform.localScale ;
			minWaitTime = 1f ;
		}
		// Keeps the original label text so each frame appends a fresh percentage instead of
		// stacking them.
		loadTxt = laodingLabel.text ;
	}
	
	IEnumerator Start () {
		
		while( !Application.CanStreamedLevelBeLoaded( Application.loadedLevel+1 ) || Time.timeSinceLevelLoad < minWaitTime ){
			yield return 0 ;
		}
		GUIUtils.EnableLoadingWheel() ;
        Application.LoadLevel( Application.loadedLevel+1 ) ;
	}
	
	string loadTxt ;
	void Update(){
		if( Application.isWebPlayer && Time.timeSinceLevelLoad < 3 && Input.GetMouseButtonDown(0) ){
			if( Input.mousePosition.x >= 0 && Input.mousePosition.x < Screen.width ){
				GameUtils.OpenURL( Branding.GetA10URL() ) ;
			}
		}

		if( Application.isWebPlayer ){
			// Progress 0.42 shows as 42%.
			int percentage = (int)(Application.GetStreamProgressForLevel( Application.loadedLevel+1 )*100) ;
			laodingLabel.text = loadTxt + " " + percentage + "%" ;
		}
	}
}
