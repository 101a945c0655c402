using System.Collections.Generic;

/// <summary>
/// Reports whether news exists, a first-opened flag and the active news banners.
/// </summary>
public interface INewsHelper : IServiceBase
{
	bool HasNews { get; }

	bool FirstOpened
	{
		get;
		set;
	}

	List<NewsBannerDefinition> GetActiveNews();
}
