using UnityEngine;

/// <summary>
/// Camera script of the opening scene: publishes the object the camera looks at, as
/// CameraController does in the levels.
/// </summary>
public class CameraControllerMenu : MonoBehaviour
{
	public static GameObject observedObject = null;

	// Update is called once per frame
	void Update ()
	{
		// Reset every frame so a stale object is never reported when the raycast hits nothing or
		// throws.
		observedObject = null;
		try {
			observedObject = RayCasting.GetClickedGameObject ();
		} catch (System.Exception) {
			observedObject = null;
		}
	}
}
