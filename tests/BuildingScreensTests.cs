using System;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

/// <summary>The screens that a tap on a building opens (breeding cave, evolution temple, forge, ...), from the start.</summary>
public class BuildingScreensTests : IDisposable
{
	const string Screens = "GuiManager/Screens/";
	const string Dialogs = "GuiManager/Dialogs/";
	readonly string _assets = Path.Combine(Path.GetTempPath(), "building-screens-" + Guid.NewGuid().ToString("N"));
	GameRun _game;

	/// <summary>
	/// The shipped player state plus the buildings (ids above its last_item_id) and two grown dragons:
	/// a fire dragon (103) in the fire habitat, a water dragon (104) in a water habitat. 12 feeds make
	/// level 4, the least for breeding. The magic lab (106) has split a dragon into 10 water essences;
	/// the player's 95 leave the resource storage (100) no room for them; their 10 fire essences pay the fire dragon's
	/// evolution. The forge's storage holds a fire armor (1).
	/// </summary>
	static JsonNode State()
	{
		var state = JsonNode.Parse(File.ReadAllText(Path.Combine(GameRun.Root, "Assets", "Server", "gamedata.json")));
		var map = state["map"];
		AddItem(map, 100, "breeding_cave", 0, 80);
		AddItem(map, 101, "forge", 16, 80);
		AddItem(map, 102, "evolution_temple", 32, 80);
		var lab = AddItem(map, 106, "magic_lab", 48, 80);
		lab["state"]["state_id"] = 4;
		lab["spray_type_id"] = "dragon_water";
		lab["reward"] = JsonNode.Parse("{\"resources\":{\"water_essence\":10}}");
		state["player"]["resources"] = JsonNode.Parse("{\"water_essence\":95,\"fire_essence\":10}");
		AddItem(map, 105, "habitat_water", 0, 0).AsObject().Add("dragons_id", new JsonArray(104));
		map["items"]["105"]["temp_cash"] = 0;
		map["items"]["105"]["cash_changed_time"] = 1765620000000;
		map["items"]["4"]["dragons_id"].AsArray().Add(103);
		map["islands"]["1"]["habitat_ids"].AsArray().Add(105);
		AddDragon(map, 103, "dragon_fire", 4, 1);
		AddDragon(map, 104, "dragon_water", 105, 2);
		state["forge_storage"] = JsonNode.Parse("{\"last_item_id\":1,\"items\":{\"1\":{\"item_type\":\"armor\",\"type_id\":\"armor_fire_1\",\"item_id\":1}}}");
		state["player"]["dragons"] = 3;
		state["player"]["game_balance"] = 5000;
		return state;
	}

	static JsonNode Idle()
	{
		return JsonNode.Parse("{\"state_id\":2,\"state_start_date\":1765620000000,\"state_expires_date\":0}");
	}

	static JsonNode AddItem(JsonNode map, int id, string type, int x, int y)
	{
		var item = JsonNode.Parse("{\"item_id\":" + id + ",\"type_id\":\"" + type + "\",\"coords\":{\"x\":" + x + ",\"y\":" + y + "},\"rotation\":0}");
		item["state"] = Idle();
		map["items"][id.ToString()] = item;
		map["archipelagos"]["archipelago_1"][id.ToString()] = true;
		Index(map, type, id);
		string square = x / 32 + "x" + y / 32;
		if (map["squares"][square] == null)
			map["squares"][square] = new JsonObject();
		map["squares"][square][id.ToString()] = true;
		return item;
	}

	static void Index(JsonNode map, string type, int id)
	{
		if (map["item_type_index"][type] == null)
			map["item_type_index"][type] = new JsonObject();
		map["item_type_index"][type][id.ToString()] = true;
	}

	static void AddDragon(JsonNode map, int id, string type, int location, int skill)
	{
		var dragon = JsonNode.Parse("{\"item_id\":" + id + ",\"type_id\":\"" + type + "\",\"location_id\":" + location
			+ ",\"name\":\"RA==\",\"feed_counter\":12,\"current_rate\":8,\"current_feed_cost\":40,\"can_fight\":true,\"available_skills\":[],"
			+ "\"skill_slots\":[{\"state\":1,\"skill_id\":" + skill + "},{\"state\":0,\"skill_id\":-1}],\"time\":1765620000000}");
		dragon["state"] = Idle();
		map["dragons"][id.ToString()] = dragon;
		Index(map, type, id);
	}

	public void Dispose()
	{
		_game?.Dispose();
		try { Directory.Delete(_assets, true); } catch (IOException) { }
	}

	/// <summary>
	/// Starts the game on that state (the server's data folder: the shipped one with the state in its
	/// gamedata.json), runs the start until the main screen is up and the loading dialog has closed, and closes
	/// the daily rewards.
	/// </summary>
	void Start(Action<JsonNode> change = null)
	{
		string server = Path.Combine(GameRun.Root, "Assets", "Server");
		Directory.CreateDirectory(Path.Combine(_assets, "Server"));
		Directory.CreateSymbolicLink(Path.Combine(_assets, "Bundles"), Path.Combine(GameRun.Root, "Assets", "Bundles"));
		foreach (string file in Directory.GetFiles(server))
			File.Copy(file, Path.Combine(_assets, "Server", Path.GetFileName(file)));
		var state = State();
		change?.Invoke(state);
		File.WriteAllText(Path.Combine(_assets, "Server", "gamedata.json"), state.ToJsonString());
		_game = new GameRun(assets: _assets);
		for (int i = 0; i < 90 && !(_game.Screen() is string s && s.Contains("ScreenMain") && !s.Contains("DialogLoading")); i++)
			_game.Send("wait 1");
		_game.CloseDailyRewards();
	}

	[Fact]
	public void TwoGrownDragonsPickedInTheCavesDialogStartBreeding()
	{
		Start();
		_game.Send("tap 100");
		_game.WaitForScreen("ScreenBreedingCave", 10);
		_game.Send("click " + Screens + "ScreenBreedingCave(Clone)/mBreedingButton/mButton");
		string list = Dialogs + "DialogBreedingSelect(Clone)/mList{0}Container/mListPrefab(Clone)/mGrid/mElementPrefab_{1}_{1}/mDragonInfo";
		_game.WaitForScreen("mElementPrefab_1", 10);
		_game.Send("click " + string.Format(list, 1, 0));
		_game.Send("click " + string.Format(list, 2, 2));
		_game.Send("click " + Dialogs + "DialogBreedingSelect(Clone)/mBreedButton");
		Assert.Contains("\"name\":\"breed\",\"params\":{\"item_id\":100,\"id_1\":103,\"id_2\":104", _game.WaitForAction("\"name\":\"breed\""));
		// The cave breeds: its screen trades the breed button for the speed-up of the breeding timer.
		string screen = _game.WaitForScreen("mSpeedUpButton", 10);
		Assert.Contains("mSpeedUpButton", screen);
		Assert.DoesNotContain("mBreedingButton", screen);
		Assert.DoesNotContain("DialogBreedingSelect", screen);
		// The crystals end the breeding; a tap then lays the egg in the nursery.
		_game.Send("click " + Screens + "ScreenBreedingCave(Clone)/mSpeedUpButton/mButton");
		_game.WaitForScreen("DialogYesNo", 10);
		_game.Send("click " + Dialogs + "DialogYesNo(Clone)/mYesButton");
		Assert.Contains("\"name\":\"buy_next_state\",\"params\":{\"item_id\":100,\"state_id\":3", _game.WaitForAction("buy_next_state"));
		_game.Send("wait 1");
		_game.Send("tap 100");
		Assert.Contains("\"name\":\"click\",\"params\":{\"item_id\":100", _game.WaitForAction("\"name\":\"click\",\"params\":{\"item_id\":100"));
		// The parents are back: the water habitat, full of coins, ticks to its collecting state.
		_game.Send("wait 2");
		Assert.DoesNotContain("Catch on tick", _game.Log);
	}

	[Fact]
	public void ADragonPickedInTheTemplesDialogStartsEvolvingForItsGoldCost()
	{
		Start();
		_game.Send("tap 102");
		_game.WaitForScreen("ScreenEvolutionTemple", 10);
		_game.Send("click " + Screens + "ScreenEvolutionTemple(Clone)/mEvolutionButton/mButton");
		_game.WaitForScreen("DialogEvolutionTemple", 10);
		_game.Send("click " + Dialogs + "DialogEvolutionTemple(Clone)/mDragonPanel/mSelectButton");
		// The selection dialog lists the dragons of the element tab picked: fire.
		string select = Dialogs + "DialogDragonSelection(Clone)/";
		_game.WaitForScreen("DialogDragonSelection", 10);
		_game.Send("click " + select + "mElementFilter/mGrid/mButtonPrefab(Clone)[1]");
		_game.WaitForScreen("mElementPrefab_0", 10);
		_game.Send("click " + select + "mListContainer/mListPrefab(Clone)/mGrid/mElementPrefab_0_0/mDragonInfo");
		string dialog = _game.WaitForScreen("mResourcesWidget(Clone)", 10);
		Assert.Contains("mTypeLabel: \"dragon_fire\"", dialog);
		Assert.Contains("Label: \"1,000\"", dialog);
		_game.Send("click " + Dialogs + "DialogEvolutionTemple(Clone)/mStartButton");
		Assert.Contains("\"name\":\"start_dragon_evolution\",\"params\":{\"item_id\":102,\"dragon_id\":103", _game.WaitForAction("start_dragon_evolution"));
		string screen = _game.WaitForScreen("\"4,000\"", 10);
		Assert.Contains("\"4,000\"", screen);
		Assert.Contains("mSpeedUpButton", screen);
		Assert.DoesNotContain("mEvolutionButton", screen);
	}

	[Fact]
	public void AnArmorCraftedFromTheForgesCraftDialogPaysItsCostAndStartsTheForge()
	{
		Start();
		_game.Send("tap 101");
		_game.WaitForScreen("ScreenForge", 10);
		_game.Send("click " + Screens + "ScreenForge(Clone)/mCraftButton/mButton");
		string armory = Dialogs + "DialogArmory(Clone)/mList/mGrid/mElementPrefab_0_0/mInfoStorage/CreateArmorScrollInfo(Clone)/";
		string dialog = _game.WaitForScreen("CreateArmorScrollInfo(Clone)", 10);
		Assert.Contains("mHeaderLabel: \"armor_fire_1\"", dialog);
		Assert.Contains("mGoldPrice: \"100\"", dialog);
		_game.Send("click " + armory + "mCraftButton");
		Assert.Contains("\"name\":\"start_craft\",\"params\":{\"forge_id\":101,\"item_type\":\"armor\",\"type_id\":\"armor_fire_1\"", _game.WaitForAction("start_craft"));
		// The forge crafts: the craft dialog closes for the process dialog, the forge's screen shows the speed-up.
		string screen = _game.WaitForScreen("DialogArmorCraftProcess", 10);
		Assert.Contains("\"4,900\"", screen);
		Assert.Contains("mArmorNameLabel: \"armor_fire_1\"", screen);
		Assert.Contains("mSpeedUpButton", screen);
		Assert.DoesNotContain("mCraftButton", screen);
	}

	[Fact]
	public void TheMagicLabsEssencesThatTheStorageHasNoRoomForAreSold()
	{
		Start();
		// The lab has finished: its screen opens the essences dialog at once.
		_game.Send("tap 106");
		string dialog = _game.WaitForScreen("DialogEssences", 10);
		Assert.Contains("ScreenMagicLab", dialog);
		Assert.Contains("Label: \"10\"", dialog);
		_game.Send("click " + Dialogs + "DialogEssences(Clone)/_collectButton");
		Assert.Contains("mNoLabel: \"sell_button\"", _game.WaitForScreen("DialogYesNo", 10));
		_game.Send("click " + Dialogs + "DialogYesNo(Clone)/mNoButton");
		Assert.Contains("\"name\":\"sell_magic_lab_reward\",\"params\":{\"item_id\":106,", _game.WaitForAction("sell_magic_lab_reward"));
		// 10 essences at 5 gold each.
		string screen = _game.WaitForScreen("\"5,050\"", 10);
		Assert.Contains("\"5,050\"", screen);
		Assert.DoesNotContain("DialogEssences", screen);
		Assert.DoesNotContain("\"name\":\"collect_essences\"", _game.Get("_debug/actions"));
	}

	[Fact]
	public void AnArmorInTheForgesStorageIsWornByTheDragonPickedInTheCloakRoom()
	{
		Start();
		_game.Send("tap 101");
		_game.WaitForScreen("ScreenForge", 10);
		_game.Send("click " + Screens + "ScreenForge(Clone)/mStorageButton/mButton");
		string scroll = Dialogs + "DialogArmory(Clone)/mList/mGrid/mElementPrefab_0_0/mInfoStorage/StoreArmorScrollInfo(Clone)/";
		Assert.Contains("mSelectButtonLabel: \"wear_armor\"", _game.WaitForScreen("StoreArmorScrollInfo(Clone)", 10));
		_game.Send("click " + scroll + "mSelectButton");
		// The cloak room lists the dragons of the armor's element and picks the first: the fire dragon.
		string room = _game.WaitForScreen("mElementPrefab_0", 10);
		Assert.Contains("mHeaderLabel: \"armor_fire_1\"", room);
		_game.Send("click " + Dialogs + "DialogCloakRoom(Clone)/mButtonSelect");
		Assert.Contains("\"name\":\"wear_armor\",\"params\":{\"dragon_id\":103,\"armor_id\":1,", _game.WaitForAction("wear_armor"));
		// The storage now names the dragon that wears the armor and offers to swap it.
		string screen = _game.WaitForScreen("swap_armor", 10);
		Assert.Contains("mSelectButtonLabel: \"swap_armor\"", screen);
		Assert.Contains("mDragonName: \"D\"", screen);
		Assert.DoesNotContain("DialogCloakRoom", screen);
	}

	[Fact]
	public void TheArmorDialogOfTheDragonScreenTakesTheWornArmorOff()
	{
		Start(state =>
		{
			state["map"]["dragons"]["103"]["armor_id"] = 1;
			state["forge_storage"]["items"]["1"]["dragon_id"] = 103;
		});
		// The habitat's first tap collects its coins; the next opens its screen: Ember, then the armored dragon.
		_game.Send("tap 4");
		_game.WaitForScreen("\"5,500\"", 10);
		_game.Send("wait 2");
		_game.Send("tap 4");
		_game.WaitForScreen("DragonButton(Clone)", 10);
		_game.Send("click " + Screens + "ScreenHabitat(Clone)/mLayout/DragonButton(Clone)[1]/mButton");
		Assert.Contains("mArmorTexture", _game.WaitForScreen("ScreenDragon(Clone)", 10));
		_game.Send("click " + Screens + "ScreenDragon(Clone)/mArmorButton");
		string scroll = Dialogs + "DialogArmory(Clone)/mList/mGrid/mElementPrefab_0_0/mInfoStorage/StoreArmorScrollInfo(Clone)/";
		Assert.Contains("mSelectButtonLabel: \"remove_armor\"", _game.WaitForScreen("StoreArmorScrollInfo(Clone)", 10));
		_game.Send("click " + scroll + "mSelectButton");
		Assert.Contains("\"name\":\"unwear_armor\",\"params\":{\"dragon_id\":103,", _game.WaitForAction("unwear_armor"));
		// The dialog comes back with the armor free to wear; the dragon screen's slot is empty.
		string screen = _game.WaitForScreen("\"wear_armor\"", 10);
		Assert.Contains("mNoArmorLabel: \"no_armor_label\"", screen);
		Assert.DoesNotContain("mArmorTexture", screen);
	}

	/// <summary>
	/// Starts with a smeltery (107) and a second fire armor (2) in the forge's storage, opens the smeltery's
	/// augment dialog, picks armor 1 as the target and armor 2 as the sacrifice, and presses augment.
	/// </summary>
	void AugmentWithTwoArmors(int gold)
	{
		Start(state =>
		{
			AddItem(state["map"], 107, "smeltery", 32, 32);
			state["forge_storage"]["items"]["2"] = JsonNode.Parse("{\"item_type\":\"armor\",\"type_id\":\"armor_fire_1\",\"item_id\":2}");
			state["forge_storage"]["last_item_id"] = 2;
			state["player"]["game_balance"] = gold;
		});
		_game.Send("tap 107");
		_game.WaitForScreen("ScreenSmeltery", 10);
		_game.Send("click " + Screens + "ScreenSmeltery(Clone)/mAugmentButton/mButton");
		_game.WaitForScreen("DialogSmelteryAugment", 10);
		string augment = Dialogs + "DialogSmelteryAugment(Clone)/";
		string pick = Dialogs + "DialogArmory(Clone)/mList/mGrid/mElementPrefab_0_0/mInfoStorage/StoreArmorScrollInfo(Clone)/mSelectButton";
		foreach (string slot in new[] { "mCentralGroup/mSlot0", "mPeripherialGroup/mSlot1" })
		{
			_game.Send("click " + augment + slot + "/mButton");
			_game.WaitForScreen("StoreArmorScrollInfo(Clone)", 10);
			_game.Send("click " + pick);
			_game.Send("wait 1");
		}
		// One sacrifice at the target's level 1: 6,450 gold.
		Assert.Contains("mMoneyCostLabel: \"6,450\"", _game.WaitForScreen("\"6,450\"", 10));
		_game.Send("click " + augment + "mAugmentButton/mButton");
	}

	[Fact]
	public void TheSmelteryAugmentsAnArmorWithASecondOneSmeltedIntoIt()
	{
		AugmentWithTwoArmors(10000);
		_game.WaitForScreen("DialogYesNo", 10);
		_game.Send("click " + Dialogs + "DialogYesNo(Clone)/mYesButton");
		Assert.Contains("\"name\":\"augment_armor\",\"params\":{\"target_id\":1,\"sacrifice_ids\":[2],\"for_real_balance\":false", _game.WaitForAction("augment_armor"));
		// The sacrifice's 10 xp make the next level: attack and defense 5 to 6.
		string screen = _game.WaitForScreen("\"3,550\"", 10);
		Assert.Contains("mChangesAttackLabel: \"6\"", screen);
		Assert.Contains("\"3,550\"", screen);
		Assert.DoesNotContain("DialogSmelteryAugment", screen);
	}

	[Fact]
	public void AnAugmentShortOfGoldIsPaidWithCrystalsForTheMissingGold()
	{
		AugmentWithTwoArmors(6000);
		// 450 gold are missing: 45 crystals, asked before the sacrifice is confirmed.
		Assert.Contains("mCostValueLabel: \"45\"", _game.WaitForScreen("not_enough_resources_title", 10));
		_game.Send("click " + Dialogs + "DialogYesNo(Clone)/mYesButton");
		_game.WaitForScreen("spare_the_armors_title", 10);
		_game.Send("click " + Dialogs + "DialogYesNo(Clone)/mYesButton");
		Assert.Contains("\"sacrifice_ids\":[2],\"for_real_balance\":true", _game.WaitForAction("augment_armor"));
		string screen = _game.WaitForScreen("mLabel: \"15\"", 10).Replace("\r", "");
		Assert.Contains("DialogArmorInfo", screen);
		Assert.Contains("mGameBalanceLable\n        mLabel: \"0\"", screen);
		Assert.Contains("mRealBalanceLable\n        mLabel: \"15\"", screen);
	}

	[Fact]
	public void AnAmuletCraftedInTheForgeIsInsertedIntoTheArmorsSlotAtTheSmeltery()
	{
		Start(state => AddItem(state["map"], 107, "smeltery", 32, 32));
		_game.Send("tap 101");
		_game.WaitForScreen("ScreenForge", 10);
		_game.Send("click " + Screens + "ScreenForge(Clone)/mCraftButton/mButton");
		_game.WaitForScreen("CreateArmorScrollInfo(Clone)", 10);
		_game.Send("click " + Dialogs + "DialogArmory(Clone)/mCraftTabs/tabs_place_widget/tab_prefub(Clone)[1]");
		string scroll = Dialogs + "DialogArmory(Clone)/mList/mGrid/mElementPrefab_0_0/mInfoStorage/";
		Assert.Contains("mHeaderLabel: \"amulet_water_1\"", _game.WaitForScreen("CreateAmuletScrollInfo(Clone)", 10));
		_game.Send("click " + scroll + "CreateAmuletScrollInfo(Clone)/mCraftButton");
		Assert.Contains("\"forge_id\":101,\"item_type\":\"amulet\",\"type_id\":\"amulet_water_1\"", _game.WaitForAction("start_craft"));
		// The craft takes 5 s; the forge's collect button then puts the amulet in the storage.
		_game.WaitForScreen("mCollectButton", 15);
		_game.Send("click " + Screens + "ScreenForge(Clone)/mCollectButton/mButton");
		_game.WaitForScreen("amulet_created", 10);
		_game.Send("click " + Dialogs + "DialogAmuletCraftProcess(Clone)/mCloseButton");
		_game.Send("tap 107");
		_game.WaitForScreen("ScreenSmeltery", 10);
		_game.Send("click " + Screens + "ScreenSmeltery(Clone)/mInstallAmuletButton/mButton");
		string insert = Dialogs + "DialogAmuletInsert(Clone)/";
		_game.WaitForScreen("incrustation_window_title", 10);
		_game.Send("click " + insert + "mSelectArmorButton");
		_game.WaitForScreen("StoreArmorScrollInfo(Clone)", 10);
		_game.Send("click " + scroll + "StoreArmorScrollInfo(Clone)/mSelectButton");
		_game.WaitForScreen("mArmorNameLabel: \"armor_fire_1\"", 10);
		_game.Send("click " + insert + "mAmuletsGrid/mSlot/mButton");
		_game.WaitForScreen("StoreAmuletScrollInfo(Clone)", 10);
		_game.Send("click " + scroll + "StoreAmuletScrollInfo(Clone)/mSelectButton");
		// The amulet picked for the slot lists its bonus before it is inserted, and the insert's 20 gold.
		string dialog = _game.WaitForScreen("mCostHeader", 10);
		Assert.Contains("mBuff: \"health_modifier_amulet_effect\"", dialog);
		Assert.Contains("Label: \"20\"", dialog);
		_game.Send("click " + insert + "mDoneButton/mButton");
		Assert.Contains("\"name\":\"insert_amulet\",\"params\":{\"armor_id\":1,\"amulet_id\":2,\"slot\":0,\"for_real_balance\":false", _game.WaitForAction("insert_amulet"));
		_game.WaitForScreen("smeltery_amulet_insert_congratulation_title", 10);
		_game.Send("click " + Dialogs + "DialogYesNo(Clone)/mOKButton");
		// The armor's info lists the slot; from it the insert dialog shows the amulet in place.
		_game.WaitForScreen("DialogArmorInfo", 10);
		_game.Send("click " + Dialogs + "DialogArmorInfo(Clone)/mAmuletList/mElementPrefab(Clone)");
		string screen = _game.WaitForScreen("incrustation_bonuses_header_label", 10);
		Assert.Contains("mBuff: \"health_modifier_amulet_effect\"", screen);
		Assert.DoesNotContain("amulet_insert_active_slot", screen);
		Assert.Contains("\"4,930\"", screen);
	}

	[Fact]
	public void ADragonSprayedInTheMagicLabLeavesEssencesThatAreCollectedWhenTheStorageHasRoom()
	{
		// The lab is idle; the fire dragon, fed to level 5, is picked and sprayed into 10 fire essences.
		Start(state =>
		{
			state["player"]["resources"] = new JsonObject();
			state["map"]["items"]["106"]["state"] = Idle();
			state["map"]["items"]["106"].AsObject().Remove("reward");
			state["map"]["dragons"]["103"]["feed_counter"] = 16;
		});
		_game.Send("tap 106");
		// The lab has no upgrade: its screen shows no upgrade button.
		Assert.DoesNotContain("mUpgradeButton", _game.WaitForScreen("ScreenMagicLab", 10));
		_game.Send("click " + Screens + "ScreenMagicLab(Clone)/mSprayButton/mButton");
		_game.WaitForScreen("mElementPrefab_0", 10);
		_game.Send("click " + Dialogs + "DialogDragonSelection(Clone)/mListContainer/mListPrefab(Clone)/mGrid/mElementPrefab_0_0/mDragonInfo");
		Assert.Contains("mEssenceCount: \"10\"", _game.WaitForScreen("DialogSprayDragon", 10));
		_game.Send("click " + Dialogs + "DialogSprayDragon(Clone)/mSprayButton");
		_game.WaitForScreen("DialogYesNo", 10);
		_game.Send("click " + Dialogs + "DialogYesNo(Clone)/mYesButton");
		Assert.Contains("\"name\":\"spray_map_dragon\",\"params\":{\"item_id\":106,\"dragon_id\":103", _game.WaitForAction("spray_map_dragon"));
		// The spray takes the dragon's spray time: the crystals' speed-up ends it.
		Assert.DoesNotContain("DialogDragonSelection", _game.WaitForScreen("mSpeedUpButton", 10));
		_game.Send("click " + Screens + "ScreenMagicLab(Clone)/mSpeedUpButton/mButton");
		_game.WaitForScreen("DialogYesNo", 10);
		_game.Send("click " + Dialogs + "DialogYesNo(Clone)/mYesButton");
		Assert.Contains("\"name\":\"buy_next_state\",\"params\":{\"item_id\":106,\"state_id\":3", _game.WaitForAction("buy_next_state"));
		_game.Send("tap 106");
		Assert.Contains("Label: \"10\"", _game.WaitForScreen("DialogEssences", 10));
		_game.Send("click " + Dialogs + "DialogEssences(Clone)/_collectButton");
		Assert.Contains("\"name\":\"collect_essences\",\"params\":{\"item_id\":106,\"type_id\":\"dragon_fire\"", _game.WaitForAction("collect_essences"));
		string screen = _game.WaitForScreen("ScreenMain", 10);
		Assert.DoesNotContain("DialogYesNo", screen);
		Assert.Contains("\"5,000\"", screen);
		Assert.DoesNotContain("sell_magic_lab_reward", _game.Get("_debug/actions"));
	}

	[Fact]
	public void AnEvolutionShortOfGoldIsPaidWithCrystalsForTheMissingGold()
	{
		Start(state => state["player"]["game_balance"] = 500);
		_game.Send("tap 102");
		_game.WaitForScreen("ScreenEvolutionTemple", 10);
		_game.Send("click " + Screens + "ScreenEvolutionTemple(Clone)/mEvolutionButton/mButton");
		_game.WaitForScreen("DialogEvolutionTemple", 10);
		_game.Send("click " + Dialogs + "DialogEvolutionTemple(Clone)/mDragonPanel/mSelectButton");
		string select = Dialogs + "DialogDragonSelection(Clone)/";
		_game.WaitForScreen("DialogDragonSelection", 10);
		_game.Send("click " + select + "mElementFilter/mGrid/mButtonPrefab(Clone)[1]");
		_game.WaitForScreen("mElementPrefab_0", 10);
		_game.Send("click " + select + "mListContainer/mListPrefab(Clone)/mGrid/mElementPrefab_0_0/mDragonInfo");
		// 500 of the 1,000 gold are missing: the start button gives way to the crystals button.
		string dialog = _game.WaitForScreen("mBuyForRealButton", 10);
		Assert.DoesNotContain("mStartButton", dialog);
		_game.Send("click " + Dialogs + "DialogEvolutionTemple(Clone)/mBuyForRealButton");
		_game.WaitForScreen("DialogYesNo", 10);
		_game.Send("click " + Dialogs + "DialogYesNo(Clone)/mYesButton");
		Assert.Contains("\"name\":\"start_dragon_evolution\",\"params\":{\"item_id\":102,\"dragon_id\":103,\"pay_real_balance\":true", _game.WaitForAction("start_dragon_evolution"));
		// 500 gold at 10 a crystal: 50 of the 60 crystals, and the 500 gold.
		string screen = _game.WaitForScreen("mSpeedUpButton", 10);
		Assert.Contains("mGameBalanceLable\n        mLabel: \"0\"", screen.Replace("\r", ""));
		Assert.Contains("mRealBalanceLable\n        mLabel: \"10\"", screen.Replace("\r", ""));
	}

	[Fact]
	public void AWaterDragonBelowLevelFourCannotBePickedForBreeding()
	{
		// 11 feeds: level 3.
		Start(state => state["map"]["dragons"]["104"]["feed_counter"] = 11);
		_game.Send("tap 100");
		_game.WaitForScreen("ScreenBreedingCave", 10);
		_game.Send("click " + Screens + "ScreenBreedingCave(Clone)/mBreedingButton/mButton");
		string list = Dialogs + "DialogBreedingSelect(Clone)/mList{0}Container/mListPrefab(Clone)/mGrid/mElementPrefab_{1}_{1}/mDragonInfo";
		Assert.Contains("mLevel: \"3\"", _game.WaitForScreen("mElementPrefab_1", 10));
		_game.Send("click " + string.Format(list, 1, 0));
		_game.Send("click " + string.Format(list, 2, 2));
		_game.Send("click " + Dialogs + "DialogBreedingSelect(Clone)/mBreedButton");
		_game.Send("wait 2");
		Assert.Contains("DialogBreedingSelect", _game.Screen());
		Assert.DoesNotContain("\"name\":\"breed\"", _game.Get("_debug/actions"));
	}
}
