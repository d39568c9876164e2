// Scene 0, the preloader: two logos and a loading label, then the main menu.
using UnityEngine;
using B = Host.Build;

namespace Host
{
	public static class PreloaderScene
	{
		public static void Build ()
		{
			Camera cam = B.Object ("Main Camera", null, "MainCamera").AddComponent<Camera> ();
			cam.gameObject.AddComponent<PlatformQualitySettings> ();
			B.Object ("SpawnPersistents").AddComponent<SpawnPersistents> ();
			B.Object ("WebCommunication").AddComponent<WebCommunication> ();
			GameObject ui = B.Object ("UIRoot");
			UIFont font = B.Child<UIFont> (ui.transform, "Font");
			Preloader pre = B.Child<Preloader> (ui.transform, "Preloader");
			// The preloader waits at least 3 s before moving on.
			pre.minWaitTime = 3;
			pre.laodingLabel = B.Label (pre.transform, "Loading", "Loading");
			// This scene does not go through PersistentsPrefab.Label, so the font is set by hand
			// from the local one.
			pre.laodingLabel.font = font;
			pre.a10Tween = B.Child<UISprite> (pre.transform, "PublisherLogo");
			pre.a10Tween.spriteName = "publisher_logo";
			pre.minevelTween = B.Child<UISprite> (pre.transform, "StudioLogo");
			pre.minevelTween.spriteName = "studio_logo";
			// The studio logo is scaled to 512 by 256 and the publisher logo to 400 by 400.
			pre.minevelTween.transform.localScale = new Vector3 (512, 256, 1);
			pre.a10Tween.transform.localScale = new Vector3 (400, 400, 1);
		}
	}
}
