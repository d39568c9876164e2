using UnityEngine;

public class BillboardLaub : MonoBehaviour {

	private Transform mainCamTransform;
	private Transform cachedTransform;
	// Use this for initialization
	void Start () {
		// The main camera is looked up once, so a later change of main camera is not followed.
		mainCamTransform = Camera.main.transform;
		cachedTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		//Does the object := sphere is in view?
		Vector3 inView = mainCamTransform.InverseTransformPoint(cachedTransform.position);
		// In camera space z is forward, so z >= 0 means in front of the camera. Otherwise the
		// renderer is hidden.
		if(inView.z >= 0)
		{
			//Turn to camera ( x = z = 0)
			Vector3 direction = mainCamTransform.position - cachedTransform.position;
			direction.x = direction.z = 0;
			// Removing the vertical offset makes the target level with the object, so it turns
			// only about y. With the object at y=2 and the camera at y=10, the target is at y=2.
			cachedTransform.LookAt(mainCamTransform.position - direction);
			renderer.enabled = true;
		}
		else
		{
			renderer.enabled = false;
		}
	}
}
