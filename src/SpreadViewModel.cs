/*
 * Holds two string lists, one per page of a book spread.
 */
using System.Collections.Generic;

public class SpreadViewModel
{
	public List<string> leftPageData;

	public List<string> rightPageData;

	public SpreadViewModel()
	{
		leftPageData = new List<string>();
		rightPageData = new List<string>();
	}
}
