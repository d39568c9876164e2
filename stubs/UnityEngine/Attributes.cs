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
		public AddComponentMenu (string menuName)
		{
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
