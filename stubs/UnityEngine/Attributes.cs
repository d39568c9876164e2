// Stand-in for the Unity engine: the attributes the scripts carry.
using System;

namespace UnityEngine
{
	// Marks a method that PhotonView.RPC may call.
	[AttributeUsage (AttributeTargets.Method)]
	public class RPC : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public string componentMenu;

		public AddComponentMenu (string menuName)
		{
			componentMenu = menuName;
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
