/*
 * Supplies paged content: page count, spacing, and creating or removing a page by index.
 */
using UnityEngine;

public interface IPageProvider
{
	float GetSpacing();
	int GetNumberOfPages();
	RectTransform ProvidePage(int index);
	void RemovePage(int index, RectTransform page);
}
