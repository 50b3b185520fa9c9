/*
 * Event-system handler that receives pointer hover events with their PointerEventData.
 */
using UnityEngine.EventSystems;

public interface IGvrPointerHoverHandler : IEventSystemHandler
{
	void OnGvrPointerHover(PointerEventData eventData);
}
