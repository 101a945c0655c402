/*
 * Pairs the content of a book's left and right pages, and can destroy the game objects of
 * whichever are non-null.
 */
using UnityEngine;

public class BookSpreadViewModel
{
	public PageContent leftContent;

	public PageContent rightContent;

	public BookSpreadViewModel(PageContent leftContent, PageContent rightContent)
	{
		this.leftContent = leftContent;
		this.rightContent = rightContent;
	}

	public void DestroyContent()
	{
		if (leftContent != null)
		{
			Object.Destroy(leftContent.gameObject);
		}
		if (rightContent != null)
		{
			Object.Destroy(rightContent.gameObject);
		}
	}
}
