// Stand-in for the water effect components: plain behaviours that hold their settings and draw nothing.
using UnityEngine;

public class WaterBase : MonoBehaviour
{
	public Material sharedMaterial;
	public bool edgeBlend = true;
	// The game's own WaterQuality enum lives in the game assembly, so it is held here as an Enum.
	public System.Enum waterQuality;
}

public class GerstnerDisplace : MonoBehaviour
{
}

public class PlanarReflection : MonoBehaviour
{
}

public class SpecularLighting : MonoBehaviour
{
}

public class WaterTile : MonoBehaviour
{
}
