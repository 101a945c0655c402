using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

// objects representing a dragon of a particular type and level
// id's maybe uniq or not
public class DLFLeagueDragonModel
{
	public string TypeID;		//!< Reference for dragonType value of dragon. ex. "fotogen_dragon"
	public string Name;			//!< Name value of dragon
	public int FeedCounter;		//!< Reference for feedCount value for dragon.
	public int VictoryCount;        //!< Reference for victoryCount value for dragon.

	public List<int> SelectedSkillsId = new List<int>();
	
	/*!
	 * Метод парсинга объекта. Принимает JSON объект и DragonID.
	 * @param Value - JSON объект.
	 * @return DLFLeagueDragonModel.
	 */
	public static DLFLeagueDragonModel Parse(string dragonID, AJSValue Value)
	{
		DLFLeagueDragonModel dragon = new DLFLeagueDragonModel();
		dragon.TypeID = Value["type_id"].AsString;
		dragon.FeedCounter = Value["feed_counter"].AsInt;
		// A missing victory_count gives 1 here.
		dragon.VictoryCount = Value.HasProperty("victory_count") ? Value["victory_count"].AsInt : 1;

		string NameBase64 = Value["name"].AsString;
		// The name must be valid Base64, otherwise FromBase64String throws FormatException and the
		// whole dragon parse fails.
		byte[] NameArray = System.Convert.FromBase64String(NameBase64);

		// The decoded bytes are read as UTF-8 text.
		dragon.Name = System.Text.Encoding.UTF8.GetString(NameArray);
		
		if (Value.HasProperty("selected_skill_ids"))
		{
			// Skill ids are appended in the order the server sends them, duplicates included.
			foreach (AJSValue skillID in Value["selected_skill_ids"].ToList())
				dragon.SelectedSkillsId.Add(skillID.AsInt);
		}
		
		// Runs after the reads so defaults replace values read for missing keys; its result is
		// ignored.
		Validator.Validate_Data(dragon, Value);

		return dragon;
	}

	/*!
	 * Валидатор объекта. Если в JSON не найдены какие либо значения то подставляет дефолтное.
	 * @param _league_dragon_model ссылка на объект
	 * @param _league_dragon_Json ссылка на JSON данные с сервера 
	 * @return bool 
	 */
	 class Validator
	 {
		static string DEFAULT_TYPE_ID_VALUE = "fire_dragon";
		static int DEFAULT_FEED_COUNTER_VALUE = 0;
		static int DEFAULT_VICTORY_COUNT_VALUE = 0;

		public static bool Validate_Data(DLFLeagueDragonModel _league_dragon_model, AJSValue _league_dragon_Json)
		{
			if (!_league_dragon_Json.HasProperty("type_id"))
			{
				_league_dragon_model.TypeID = DEFAULT_TYPE_ID_VALUE;
			}

			if (!_league_dragon_Json.HasProperty("feed_counter"))
			{
				_league_dragon_model.FeedCounter = DEFAULT_FEED_COUNTER_VALUE;
			}

			if (!_league_dragon_Json.HasProperty("victory_count"))
			{
				_league_dragon_model.VictoryCount = DEFAULT_VICTORY_COUNT_VALUE;
			}

			return true;
		}
	 }
}
