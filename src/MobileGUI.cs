/*
 * Turns raw touches into press and release messages for five on-screen buttons. Start projects
 * each button collider to a screen rectangle. Update checks every touch against those rectangles
 * each frame and sends "OnPress" true to a button on the first frame it is touched. It sends false
 * on the first frame no touch covers it. The component disables itself on non-mobile platforms.
 */
using UnityEngine;

public class MobileGUI : MonoBehaviour
{

	/// <summary>
	/// Set in Awake, so the last instance to wake wins.
	/// </summary>
	public static MobileGUI SP;
	public Camera guiCam;
	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject gasButton;
	public GameObject reverseButton;
	public GameObject boostButton;
	static Rect buttonLeft = new Rect(0,0,0,0);
	static Rect buttonRight = new Rect(0,0,0,0);
	static Rect buttonGas = new Rect(0,0,0,0);
	static Rect buttonReverse = new Rect(0,0,0,0);
	static Rect buttonBoost = new Rect(0,0,0,0);
	bool leftPressed = false;
	bool rightPressed = false;
	bool gasPressed = false;
	bool reversePressed = false;
	bool boostPressed = false;
	void Awake() {
		SP = this;
	}
	// Use this for initialization
	void Start () {
		// The rectangles are computed before the platform check below, so they are filled even
		// when the component then disables itself.
		buttonLeft = BoundsToScreenRect(guiCam,leftButton.collider.bounds);
		buttonRight = BoundsToScreenRect(guiCam,rightButton.collider.bounds);
		buttonGas = BoundsToScreenRect(guiCam,gasButton.collider.bounds);
		buttonReverse = BoundsToScreenRect(guiCam,reverseButton.collider.bounds);
		buttonBoost = BoundsToScreenRect(guiCam,boostButton.collider.bounds);
		if (!GameUtils.IsMobile()) {
			enabled = false;
			return;
		}
	}
	
	// Update is called once per frame
	void Update () {
		bool postLeft = false;
		bool postRight = false;
		bool postGas = false;
		bool postReverse = false;
		bool postBoost  = false;
		
		// Several fingers on the same button still send only one press, because the pressed flag
		// blocks repeats.
		for(int i = 0; i < Input.touches.Length; i++) {
			Touch touch = Input.touches[i];
			
			if (PositionInsideRect(touch.position,buttonLeft)) {
				postLeft = true;
				if (!leftPressed) {
					leftPressed = true;
					leftButton.SendMessage("OnPress",true);
				}
			}
			
			if (PositionInsideRect(touch.position,buttonRight)) {
				postRight = true;
				if (!rightPressed) {
					rightPressed = true;
					rightButton.SendMessage("OnPress",true);
				}
			}
			
			if (PositionInsideRect(touch.position,buttonGas)) {
				postGas = true;
				if (!gasPressed) {
					gasPressed = true;
					gasButton.SendMessage("OnPress",true);
				}
			}
			
			if (PositionInsideRect(touch.position,buttonReverse)) {
				postReverse = true;
				if (!reversePressed) {
					reversePressed = true;
					reverseButton.SendMessage("OnPress",true);
				}
			}

			if (PositionInsideRect(touch.position,buttonBoost)) {
				postBoost = true;
				if (!boostPressed) {
					boostPressed = true;
					boostButton.SendMessage("OnPress",true);
				}
			}
		}
		
		// A release is sent only for a button marked pressed that no touch covered this frame.
		if (leftPressed  && !postLeft) {
			leftPressed = false;
			leftButton.SendMessage("OnPress",false);
		}
		if (rightPressed && !postRight) {
			rightPressed = false;
			rightButton.SendMessage("OnPress",false);
		}
		if (gasPressed  && !postGas) {
			gasPressed = false;
			gasButton.SendMessage("OnPress",false);
		}
		if (reversePressed  && !postReverse) {
			reversePressed = false;
			reverseButton.SendMessage("OnPress",false);
		}
		if (boostPressed  && !postBoost) {
			boostPressed = false;
			boostButton.SendMessage("OnPress",false);
		}

	}
	
	/// <summary>
	/// Projects the world bounds corners to screen pixels; the min corner ends up in
	/// bottomleft, so width and height stay positive.
	/// </summary>
	static Rect BoundsToScreenRect(Camera cam, Bounds bounds) {
		Vector3 topright = bounds.center + bounds.extents;
		Vector3 bottomleft = bounds.center - bounds.extents;
		
		topright = cam.WorldToScreenPoint(topright);
		bottomleft = cam.WorldToScreenPoint(bottomleft);
	
		return new Rect(bottomleft.x,bottomleft.y,topright.x - bottomleft.x, topright.y - bottomleft.y);
	}
	
	bool PositionInsideRect(Vector3 pos,Rect rec) {
		// The comparisons are strict, so a touch exactly on an edge counts as outside.
		return pos.x > rec.xMin && pos.x < rec.xMax && pos.y > rec.yMin && pos.y < rec.yMax;
	}
	
	void OnPress_HornButton() {
		// The horn is skipped when no game manager or player exists, for example in menus.
		if (GameManager.SP && GameManager.SP.GetPlayer()) {
			GameManager.SP.GetPlayer ().GetComponent<VehicleSound>().DoHorn();
		}
	}
}
