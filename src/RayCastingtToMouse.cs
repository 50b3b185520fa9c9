/*
 * Casts a ray from the main camera through the mouse position and returns the object of the first
 * collider hit, or null if nothing is hit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RayCastingtToMouse
{
	public static GameObject GetClickedGameObject()
	{
        Ray ray;
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Debug.DrawRay (ray.origin, ray.direction*10.0f, Color.clear);

        RaycastHit hit;
        // If the raycast hit something return it
        if(Physics.Raycast (ray, out hit))
        {
            return hit.transform.gameObject;
        }
        return null;
	}
}
