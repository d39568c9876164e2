// Stand-in for the Unity engine: Terrain and its data as plain values; nothing is drawn.
namespace UnityEngine
{
	public class Terrain : Behaviour
	{
		public TerrainData terrainData = new TerrainData ();
		public float basemapDistance = 1000f;
		public float heightmapPixelError = 5f;
		public float detailObjectDistance = 80f;
		public float treeDistance = 5000f;
	}

	public class TerrainData : Object
	{
		public TreeInstance[] treeInstances = new TreeInstance[0];
	}

	public struct TreeInstance
	{
	}
}
