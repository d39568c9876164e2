using UnityEngine;

public class Spawner : MonoBehaviour 
{
	public Vector3 startPosition;
	public float underY;

	/// <summary>
	/// Teleports to startPosition on start, whatever position the object was placed at in the
	/// scene.
	/// </summary>
	void Start()
	{
		transform.position = startPosition;
	}

	// Update is called once per frame
	void Update () {
		// underY is a world-space height, checked every frame.
		if(transform.position.y < underY)
		{
			transform.position = startPosition;
		}
	}
}
