/*
 * Base view model for helper info dialogs. GetItems splits a localized string on '|' into entries,
 * and each entry carries a label flag and a position flag for the view.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.GameData.ViewModels
{
	public class DialogHelperInfoViewModel : ViewModelBase
	{
		public DialogHelperInfoViewModel (IServiceContainer container, IViewModelFactory factory) : base (container, factory)
		{
		}

		public List<HelperItemData> GetItems (string _string_to_parse)
		{
			// парсим текст из локали по правилу, получаем список
			// с текстами
			List<HelperItemData> test = new List<HelperItemData> ();

			string[] splitted = Locale.Instance.GetString (_string_to_parse).Split (MAIN_SPLITTER);
            int i = 0;
    
            foreach (string item in splitted)
			{   	            
                // An entry is a label (1) only if it contains both "-" and "#", and every entry
                // after the first gets isDown true. For example, "A|#x-y|B" yields (A,0,false),
                // (#x-y,1,true) and (B,0,true).
                var isItemNeedMargin = item.Contains(ITEM_SPLITTER) && item.Contains("#");
                var isLabel = (isItemNeedMargin) ? 1 : 0;
                var isDown = (i == 0) ? false : true;
                
                test.Add(new HelperItemData(item,isLabel,isDown));
                i++;
			}
    
			return test;
		}

		[SerializeField] private const char MAIN_SPLITTER = '|';
		[SerializeField] private const string ITEM_SPLITTER = "-";
	}
}
