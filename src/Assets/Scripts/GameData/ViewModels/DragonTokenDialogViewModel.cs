/*
 * Serves a token collection dialog that pages through a filtered list of dragon type ids, 24 per
 * page. The constructor takes a snapshot of the token info, builds the filtered list and caches
 * the dragon definitions by type id. Init subscribes to token count changes and dispose
 * unsubscribes, so the two should be paired. Changing show-all rebuilds the list and returns to
 * page 0, while SetFilter only stores the filter until the next UpdateDragons. TryList moves the
 * page index within its bounds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;
using Scripts.Common.Helpers;

namespace Assets.Scripts.GameData.ViewModels
{
	public class DragonTokenDialogViewModel : ViewModelBase
	{
		public Dictionary<string, DragonDefinition> DragonsCached { get; private set; }

        public int TokenCounts
        {
            get { return Use<IDataCenter>().Tokens.TokensCount; }
        }

		public List<KeyValuePair<string, List<string>>> TokensInfo { get; private set; }

		public bool ShowAllDragons { get; private set; }

		public int DragonFilter { get; private set; }

		public int AllPagesCount
		{
			get
			{
				// Integer division plus one: 50 ids give 50 / 24 + 1 = 3 pages, and an empty list
				// gives 1.
				return allDragonsIDFiltered.Count / ELEMENTS_ON_PAGE + 1;
			}
		}

		private List<string> allDragonsIDFiltered { get; set; }

		public List<string> currentViewDragonsID
		{
			get
			{
				// The start is PageIndex × 24, matching the step in TryList: on page 1, items 24 to
				// 47 are returned.
				var index = PageIndex * ELEMENTS_ON_PAGE;
				// The last page can be short: with 50 ids, page 2 starts at index 48 and holds
				// min(24, 2) = 2 ids.
				var count = Mathf.Min(ELEMENTS_ON_PAGE, allDragonsIDFiltered.Count - index);
				return allDragonsIDFiltered.GetRange(index, count);
			}
		}
		
		public int PageIndex { get; private set; }

		public const int ELEMENTS_ON_PAGE = 24;
		public DragonTokenDialogViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
		{
			TokensInfo = new List<KeyValuePair<string, List<string>>>();
		    foreach (var token in Use<IDataCenter>().Tokens.Tokens)
                TokensInfo.Add(token);
			PageIndex = 0;

			UpdateDragons();
			// ToDictionary throws if two dragon definitions share a TypeId.
			DragonsCached = Use<IDataCenter>().Definitions.Dragons.ToDictionary(x => x.TypeId);
		}

		public void Init()
		{
			Use<IDataCenter>().Tokens.OnTokenCountChanged += TokensModelOnValueChanged;
		}

		protected override void OnDispose()
		{
			base.OnDispose();
			Use<IDataCenter>().Tokens.OnTokenCountChanged -= TokensModelOnValueChanged;
		}

		public void UpdateDragons()
		{
			// Uses the current DragonFilter and passes the negated show-all flag, then resets
			// paging so the index can't point past the new list.
			allDragonsIDFiltered = Use<IDragonFiltrationHelper>().GetDragonsFilteredList(Use<IDataCenter>(), DragonFilter, !ShowAllDragons);
			PageIndex = 0;
		}

		public bool TryList(bool direction)
		{
			if (direction)
			{
				// A next page exists only if more than 24 ids remain from the current page's
				// start. With 50 ids, page 1 has 26 remaining, so it moves to page 2; page 2 has 2
				// remaining, so it stays.
				var hasNext = allDragonsIDFiltered.Count - PageIndex * ELEMENTS_ON_PAGE
				              > ELEMENTS_ON_PAGE;
				if (hasNext)
				{
					PageIndex++;
					return true;
				}
				return false;
			}

			// Moving backward stops at page 0.
			var hasPrev = (PageIndex > 0);
			if (hasPrev)
			{
				PageIndex--;
				return true;
			}
			return false;
		}

		public void SetFilter(int elementFilter)
		{
			 // The list is not rebuilt here; UpdateDragons or ChangeShowAllDragons must follow for
			 // the filter to take effect.
			 DragonFilter = elementFilter;
		}

		public void ChangeShowAllDragons(bool value)
		{
			ShowAllDragons = value;
			UpdateDragons();
		}

        //если изменилось внешнее свойство, то необходимо это обработать
        private void TokensModelOnValueChanged()
        {
            // Only TokenCounts is re-announced, and TokensInfo stays as the snapshot taken in the
            // constructor.
            PropertyChanged(() => TokenCounts);
        }
	}
}
