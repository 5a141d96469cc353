/*
 * Declares a custom boolean XR input usage named ControllerStatus.
 */
using UnityEngine.XR;

namespace Unity.XR.Belmetro
{
	public static class PvrUsages
	{
		public static InputFeatureUsage<bool> controllerStatus = new InputFeatureUsage<bool>("ControllerStatus");
	}
}
