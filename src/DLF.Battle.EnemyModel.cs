using Guilds.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*
 * Описание объекта оппонента.
 */
public class DLFEnemyModel
{
	public UserId PlayerID;				//!< Reference for an enemy ID
	public string Filter;

	public GuildInfo Guild { get; set; }

	public event System.Action OnDefeate;

	public Emblem GuildEmblem
	{
		get
		{
			if (Guild != null)
			{
				return Guild.Emblem;
			}

			return null;
		}
	}

	public Dictionary<int, DLFLeagueDragonModel> DragonTeam = new Dictionary<int, DLFLeagueDragonModel>();	//!< Reference for dragon array of enemy.
		
	public int Level;					//!< INT value of enemy level
	public string Name;					//!< STRING value of enemy nickname
	public string SocialSpriteName;		//!< Sprite name for social image
 
	public bool IsBot;					//!< bool value . If IsBot = true then enemy is bot and don`t exist.
	private DLFEnemyStatus mStatus;		//!< int (enum) status, avaliable or defeated

	public string IslandId;             //!< string Fort_id value of a player.

	public enum DLFEnemyStatus
	{
		AVAILABLE = 1,
		DEFEATED = 2,
	}

	/*!
	 * метод парсинга - преобразования данных сервера в объект для работы на клиенте игры
	 * @param ID - порядковый номер объекта
	 * @param Value - сырые JSON данные объекта
	 */
	public static DLFEnemyModel Parse(string ID, AJSValue Value)
	{
		DLFEnemyModel enemy = new DLFEnemyModel();
		// PlayerID comes from the ID argument, not from the JSON body.
		enemy.PlayerID = new UserId(ID);

		if (Value.GetPropertyNames().Contains("bot"))
			enemy.IsBot = Value["bot"].AsBool;
		else
			enemy.IsBot = false;

		// The filter is read as an integer and kept as its decimal text, so 3 becomes "3".
		enemy.Filter = Value["filter"].AsInt.ToString();

		enemy.DragonTeam = new Dictionary<int, DLFLeagueDragonModel>();
		AJSValue DragonTeam = Value["dragons"];

		// Every key must parse as an integer: a non-numeric key throws in Convert.ToInt32, and a
		// repeated key throws in Dictionary.Add.
		foreach (string key in DragonTeam.GetPropertyNames())
		{
			enemy.DragonTeam.Add(Convert.ToInt32(key), DLFLeagueDragonModel.Parse(key, DragonTeam[key]));
		}

		// The raw integer is cast without a range check, so values other than 1 or 2 are kept as
		// unnamed enum values.
		enemy.mStatus = (DLFEnemyStatus)Value["status"].AsInt;
		enemy.Level = Value["level"].AsInt;

		if (Value.GetPropertyNames().Contains("island_id"))
			enemy.IslandId = Value["island_id"].AsString;
		else
			enemy.IslandId = string.Empty;

		// Only bots get a name here; for players Name stays null.
		if (enemy.IsBot)
		{
			string[] NickNames = new string[] {
				"Alex.", "John.", "Nikita.", "Jerry.", "Arthur.", "Reymond.", "Mandy.", "Sindy.", "Nathalie.", "Marie.", "Liza.", "Ginger."};

			// Range with int bounds excludes the upper bound, so the index runs 0..11 and always
			// hits an entry.
			enemy.Name = NickNames[UnityEngine.Random.Range(0, NickNames.Length)];
		}

		// Runs after all reads so its defaults overwrite whatever was read for absent keys; its
		// return value is ignored.
		Validator.Validate_Data(enemy, Value);

		return enemy;
	}

	/*!
	 * Валидатор объекта перед его парсингом из сырых данных. Если в данных чего-то нет то все это заполняется дефолтными значениями.
	 */
	 static class Validator
	 {
		static bool DEFAULT_IS_BOT_VALUE = false;
		static DLFEnemyStatus DEFAULT_STATUS_VALUE = DLFEnemyStatus.AVAILABLE;
		static int DEFAULT_LEVEL_VALUE = 1;
		static string DEFAULT_FILTER_VALUE = string.Empty;

		public static bool Validate_Data(DLFEnemyModel _enemy_model, AJSValue _enemyJson)
		{
			if (!_enemyJson.HasProperty("bot"))
			{
				_enemy_model.IsBot = DEFAULT_IS_BOT_VALUE;
			}

			if (!_enemyJson.HasProperty("filter"))
			{
				_enemy_model.Filter = DEFAULT_FILTER_VALUE;
			}

			if (!_enemyJson.HasProperty("level"))
			{
				_enemy_model.Level = DEFAULT_LEVEL_VALUE;
			}

			if (!_enemyJson.HasProperty("status"))
			{
				_enemy_model.mStatus = DEFAULT_STATUS_VALUE;
			}

			if (!_enemyJson.HasProperty("dragons"))
			{
				return false;
			}

			return true;
		}
	 }

	 //!
	 //! @property Status 
	 //! Simple property for enemy status (avaliable or defeated)
	 //! \see DLFEnemyStatus
	 //!
	 public DLFEnemyModel.DLFEnemyStatus Status
	 {
		get
		{
			return this.mStatus;
		}
		// Every assignment fires OnDefeate, whatever the new status is.
		set
		{
			this.mStatus = value;
			if(OnDefeate != null)
				OnDefeate();
		}
	 }
}
