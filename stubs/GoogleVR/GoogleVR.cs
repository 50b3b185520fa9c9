// Stand-in for Google's VR SDK (the headset and its controller are devices, not to be had here):
// the head pose is the main camera's local rotation, and the controller's state is set by the host.
using UnityEngine;

public class GvrViewer
{
	public static GvrViewer Instance { get; } = new GvrViewer();

	/// <summary>Turns the head pose back to straight ahead.</summary>
	public void Recenter()
	{
		if (Camera.main != null) Camera.main.transform.localRotation = Quaternion.identity;
	}
}

/// <summary>The controller's state: false with no controller; the host sets it for a frame.</summary>
public static class GvrController
{
	public static bool AppButtonDown { get; set; }
	public static bool IsTouching { get; set; }
	public static bool TouchUp { get; set; }
}

namespace Gvr.Internal
{
	/// <summary>The state that a controller provider fills; src/ only names the type.</summary>
	public class ControllerState { }
}
