using UnityEngine;

public class ParentObjectTo : MonoBehaviour {

    public Transform targetParent;
    public Vector3 localOffset;
    public Vector3 globalOffset;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        if (targetParent)
        {
            // Follows position only, not rotation; localOffset turns with the parent while
            // globalOffset stays on world axes.
            transform.position = targetParent.position + globalOffset + targetParent.TransformDirection(localOffset);
        }
	}
}
