// Stand-in for the Unity engine: input, set by the start between frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode> ();
		static HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode> ();
		static HashSet<KeyCode> down = new HashSet<KeyCode> ();
		static Dictionary<string, float> axes = new Dictionary<string, float> ();
		static Vector3 mouse;
		static Touch[] fingers = new Touch[0];
		static bool fingersNew;

		internal static void BeginFrame ()
		{
			down = new HashSet<KeyCode> (held);
			down.ExceptWith (heldLastFrame);
			heldLastFrame = new HashSet<KeyCode> (held);
			if (!fingersNew)
				for (int i = 0; i < fingers.Length; i++)
					fingers [i].phase = TouchPhase.Stationary;
			fingersNew = false;
		}

		// The start's controls.
		public static void SetKey (KeyCode key, bool pressed)
		{
			if (pressed)
				held.Add (key);
			else
				held.Remove (key);
		}

		public static void SetAxis (string axis, float value)
		{
			axes [axis] = Mathf.Clamp (value, -1, 1);
		}

		public static void SetMousePosition (Vector3 position)
		{
			mouse = position;
		}

		// Fingers down on the screen from the next frame (phase Began, then Stationary) until the
		// next call.
		public static void SetTouches (params Vector3[] positions)
		{
			fingers = System.Array.ConvertAll (positions, p => new Touch { position = new Vector2 (p.x, p.y), phase = TouchPhase.Began });
			fingersNew = true;
		}

		public static bool GetKey (KeyCode key) { return held.Contains (key); }

		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }

		public static bool GetMouseButton (int button) { return GetKey (KeyCode.Mouse0 + button); }

		public static bool GetMouseButtonDown (int button) { return GetKeyDown (KeyCode.Mouse0 + button); }

		public static bool anyKey { get { return held.Count > 0; } }

		public static Vector3 mousePosition { get { return mouse; } }

		public static Touch[] touches { get { return fingers; } }

		// Set axes win; otherwise Unity's default keys drive them.
		public static float GetAxisRaw (string axis)
		{
			float value;
			if (axes.TryGetValue (axis, out value) && value != 0)
				return value;
			if (axis == "Horizontal")
				return (GetKey (KeyCode.RightArrow) || GetKey (KeyCode.D) ? 1 : 0) - (GetKey (KeyCode.LeftArrow) || GetKey (KeyCode.A) ? 1 : 0);
			if (axis == "Vertical")
				return (GetKey (KeyCode.UpArrow) || GetKey (KeyCode.W) ? 1 : 0) - (GetKey (KeyCode.DownArrow) || GetKey (KeyCode.S) ? 1 : 0);
			// Unknown axis names give 0 here; Unity throws an ArgumentException for an axis not
			// set up in the input manager.
			return 0;
		}

		/// <summary>
		/// Unity's GetAxis smooths key input by the axis's sensitivity and gravity; here it is the
		/// raw value at once.
		/// </summary>
		public static float GetAxis (string axis)
		{
			return GetAxisRaw (axis);
		}
	}
}
