/*
 * Contract for a pointer driven by an input module: it is told about enable and disable, target
 * enter, hover and exit with hit point and ray, and click down and up, and it reports its range,
 * transform and enter and exit radii.
 */
using UnityEngine;

public interface IGvrPointer
{
	bool ShouldUseExitRadiusForRaycast { get; set; }

	void OnInputModuleEnabled();
	void OnInputModuleDisabled();
	void OnPointerEnter(GameObject targetObject, Vector3 intersectionPosition, Ray intersectionRay, bool isInteractive);
	void OnPointerHover(GameObject targetObject, Vector3 intersectionPosition, Ray intersectionRay, bool isInteractive);
	void OnPointerExit(GameObject targetObject);
	void OnPointerClickDown();
	void OnPointerClickUp();
	float GetMaxPointerDistance();
	Transform GetPointerTransform();
	void GetPointerRadius(out float enterRadius, out float exitRadius);
}
