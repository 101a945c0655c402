/*
 * Holds a switchable list of fake users and friend ids, with a settable active link id.
 */
using System.Collections.Generic;

public interface IFakeUserContainer : IServiceBase
{
	string ActiveLinkId
	{
		get;
		set;
	}

	bool IsEnabled
	{
		get;
		set;
	}

	List<string> Friends
	{
		get;
	}

	List<FakeUserEntry> FakeUsers
	{
		get;
	}
}
