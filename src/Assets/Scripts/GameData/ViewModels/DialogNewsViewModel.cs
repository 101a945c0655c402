/*
 * Holds the news banners for the news dialog and the timestamps used to track which banners have
 * been viewed. The banner list is fetched once, at construction. SortNewsAndGetPage orders the
 * banners and records their start dates, GetNews reads by page index, and UpdateTimeStamp records
 * the pages the user has seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Assets.Scripts.GameData.ViewModels
{
    public class DialogNewsViewModel : ViewModelBase
    {
        private List<long> _seenTimestamps = new List<long>();
        private List<long> _allTimestamps = new List<long>();

        public DialogNewsViewModel(Container container, IViewModelFactory factory) 
			: base(container, factory)
        {
            News = container.Use<INewsHelper>().GetActiveNews();
        }

        public List<NewsBannerDefinition> News { get; private set; }

        public bool HasActiveNews
        {
            // Unlike News, this asks the helper on every read, so it can disagree with the list
            // fetched at construction.
            get { return Use<INewsHelper>().HasNews; }
        }

        public IList<long> SeenTimestamps
        {
            get { return _seenTimestamps; }
        }

        public IList<long> AllTimestamps
        {
            get { return _allTimestamps; }
        }

        /// <summary>
        /// This creates fresh lists, so any reference obtained earlier from SeenTimestamps or
        /// AllTimestamps keeps the old contents.
        /// </summary>
        public void CleatTimeStamps()
        {
            _allTimestamps = new List<long>();
            _seenTimestamps = new List<long>();
        }

        /// <summary>
        /// Sorts News by StartDate in ascending order and returns the page to open: the index of
        /// the first banner with eventId, or the last index otherwise. For example, with three
        /// banners and a null eventId it returns 2, and with no banners it returns -1. Each call
        /// appends every start date to AllTimestamps again, so call CleatTimeStamps first to avoid
        /// duplicates.
        /// </summary>
        public int SortNewsAndGetPage(string eventId)
        {
            News.Sort((first, second) => first.StartDate.CompareTo(second.StartDate));
            foreach (var news in News)
            {
                _allTimestamps.Add(news.StartDate);
            }

			var newPage = News.Count - 1;

			if (string.IsNullOrEmpty(eventId))
			{
				return newPage;
			}
			
			for (var i = 0; i < News.Count; i++)
			{
				if (News[i].EventId == eventId)
				{
					return i;
				}
			}

            return newPage;
        }

        public NewsBannerDefinition GetNews(int mPage)
        {
            return News[mPage];
        }

        /// <summary>
        /// Duplicates are ignored, so each timestamp is recorded at most once.
        /// </summary>
        public void UpdateTimeStamp(long timeStamp)
        {
            if (!_seenTimestamps.Contains(timeStamp))
            {
                _seenTimestamps.Add(timeStamp);
            }
        }

        public bool GetMaxCountForElement(ObjectDefinition definition, out int objectCount, out int maxObjectCount)
        {
            return Use<IMarketHelper>().GetMaxCountForElement(definition, out objectCount, out maxObjectCount);
        }
    }
}
