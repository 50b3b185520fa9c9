using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Returns the object hit first along the main camera's gaze, or null when nothing is hit.
/// </summary>
public class RayCasting
{
	public static GameObject GetClickedGameObject()
	{
        // Ray from the cameras location trough its forward direction
        Transform tr = Camera.main.transform;
        Ray ray = new Ray(tr.position, tr.forward);

        RaycastHit hit;
        // If the raycast hit something return it
        if(Physics.Raycast (ray, out hit))
		{
			return hit.transform.gameObject;
		}
        return null;

    }

}
