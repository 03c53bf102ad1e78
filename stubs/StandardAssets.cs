// Stand-ins for Unity's Standard Assets: the cross-platform input manager keeps the value of each
// virtual axis; SmoothFollow and FollowTarget are plain stand-ins for the camera scripts, holding
// the target they follow.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}
	}
}

namespace UnityStandardAssets.Utility
{
	public class SmoothFollow : MonoBehaviour
	{
		public Transform target;
	}

	public class FollowTarget : MonoBehaviour
	{
		public Transform target;
	}
}
