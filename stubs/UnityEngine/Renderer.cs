// Stand-in for the Unity engine: Renderer and MeshRenderer, which hold materials and draw nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		Material[] shared;

		// Never replaced in place: a copied renderer may still share the array with its original.
		Material[] list
		{
			get
			{
				if (shared == null)
					shared = new Material[] { new Material (Shader.Find ("Diffuse")) { name = "Default-Diffuse" } };
				return shared;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])list.Clone (); }
			set { shared = (Material[])value.Clone (); }
		}

		public Material sharedMaterial
		{
			get { return list.Length > 0 ? list [0] : null; }
			set
			{
				Material[] m = list.Length > 0 ? (Material[])list.Clone () : new Material[1];
				m [0] = value;
				shared = m;
			}
		}

		// As in Unity, reading material(s) gives this renderer its own copies of the shared ones.
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < list.Length; i++)
					Instance (i);
				return (Material[])list.Clone ();
			}
			set { sharedMaterials = value; }
		}

		public Material material
		{
			get { return list.Length > 0 ? Instance (0) : null; }
			set { sharedMaterial = value; }
		}

		Material Instance (int i)
		{
			Material m = list [i];
			if (m == null || m.owner == this)
				return m;
			Material copy = new Material (m) { name = m.name + " (Instance)", owner = this };
			Material[] all = (Material[])list.Clone ();
			all [i] = copy;
			shared = all;
			return copy;
		}

		public Bounds bounds
		{
			get { return new Bounds (transform.position, transform.lossyScale); }
		}

		public bool isVisible
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
