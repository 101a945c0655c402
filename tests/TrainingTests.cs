using System.Text.RegularExpressions;
using Xunit;

/// <summary>The training center's jobs, each from the program's start: the start state's center (8) and its fire dragon Ember (7).</summary>
public class TrainingTests
{
	const string Center = "GuiManager/Screens/DLFScreenTrainingCenter(Clone)/";
	const string Slots = Center + "mReplaceSkillState/mSkillsForReplacement/";

	// The center's screen for Ember: its skill slots (the fire bite in the first, the second closed).
	static string OpenCenter(GameRun game)
	{
		game.CloseDailyRewards();
		game.Send("wait 5");
		game.Send("tap 8");
		game.WaitForScreen("DLFScreenMapTrainingCenter(Clone)", 10);
		game.Send("click GuiManager/Screens/DLFScreenMapTrainingCenter(Clone)/mTrainButton/mButton");
		game.WaitForScreen("mElementPrefab_0", 10);
		game.Send("click GuiManager/Dialogs/DLFScreenTrainingSelectDragon(Clone)/mList/mGrid/mElementPrefab_0_0/mDragonInfo");
		game.Send("click GuiManager/Dialogs/DLFScreenTrainingSelectDragon(Clone)/mChooseButton");
		game.WaitForScreen("Closed_1_DLFTrainingCenterSkillItem(Clone)", 20);
		game.Send("wait 1");
		return game.Screen();
	}

	// The fire claw learned in place of the fire bite: slot, skill, its price (100 coins) and the start.
	static string StartTraining(GameRun game)
	{
		OpenCenter(game);
		game.Send("click " + Slots + "0_DLFTrainingCenterSkillItem(Clone)");
		game.WaitForScreen("0_DLFTraininngSkillItem(Clone)", 10);
		game.Send("click " + Center + "mSelectSkillState/mSkillSelectionPanel/0_column/DraggableScrollView/0_DLFTraininngSkillItem(Clone)/mTCSkillItem");
		game.Send("click " + Center + "mConfirmationState/mButtonConfirm");
		game.WaitForScreen("DialogBuyForEssences(Clone)", 10);
		game.Send("click GuiManager/Dialogs/DialogBuyForEssences(Clone)/BuildButton");
		game.Send("wait 2");
		return game.Screen();
	}

	static int Label(string screen, string counter)
	{
		return int.Parse(Regex.Match(screen, counter + "\\s+mLabel: \"([\\d,]+)\"").Groups[1].Value.Replace(",", ""));
	}

	[Fact]
	public void TrainingASkillSendsItAndShowsTheSkillInTraining()
	{
		using (var game = new GameRun())
		{
			int coins = Label(OpenCenter(game), "mGameBalanceLable");
			string screen = StartTraining(game);
			// The learning state: the fire claw with the time left of its hour; the coins paid.
			Assert.Matches("mLearningState\\s+mSkillSelectedToLearnPosition\\s+DLFTrainingCenterSkillItem\\(Clone\\)[^*]*?SkillName: \"fire_claw\"", screen);
			Assert.Matches("mTimeValue: \"5\\dm \\d+s\"", screen);
			Assert.Equal(coins - 100, Label(screen, "mGameBalanceLable"));
			Assert.Contains("\"name\":\"DLFInitiateDragonTraining\",\"params\":{\"training_center_id\":8,\"learn_item_id\":3,\"replace_item_id\":1,\"dragon_id\":7,\"slot_id\":0,\"buy_for_real_cost\":false",
				game.WaitForAction("DLFInitiateDragonTraining"));
		}
	}

	[Fact]
	public void SpeedingUpTheTrainingFinishesItAndTheDragonHasTheSkill()
	{
		using (var game = new GameRun())
		{
			int crystals = Label(StartTraining(game), "mRealBalanceLable");
			game.Send("click " + Center + "mLearningState/mSpeedUpButton");
			game.WaitForScreen("DialogYesNo(Clone)", 10);
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			string screen = game.WaitForScreen("DLFScreenTrainingStudySkill(Clone)", 10);
			Assert.Contains("mDragonName: \"Ember ", screen);
			Assert.Matches("DLFScreenTrainingStudySkill\\(Clone\\)\\s+mLearnedItem[^*]*?SkillName: \"fire_claw\"", screen);
			string actions = game.WaitForAction("DLFFinishDragonTraining");
			Assert.Contains("\"name\":\"buy_next_state\",\"params\":{\"item_id\":8,\"state_id\":3", actions);
			Assert.Contains("\"name\":\"DLFFinishDragonTraining\",\"params\":{\"training_center_id\":8", actions);
			// Closed, the dialog leaves the dragon's slots: the fire claw where the fire bite was; a crystal paid.
			game.Send("click GuiManager/Dialogs/DLFScreenTrainingStudySkill(Clone)/mCrossCloseButton");
			game.Send("wait 2");
			screen = game.Screen();
			Assert.Matches("0_DLFTrainingCenterSkillItem\\(Clone\\)[^*]*?SkillName: \"fire_claw\"[^*]*?Closed_1_", screen);
			Assert.Equal(crystals - 1, Label(screen, "mRealBalanceLable"));
		}
	}

	[Fact]
	public void UnlockingTheClosedSlotForCrystalsOpensIt()
	{
		using (var game = new GameRun())
		{
			string screen = OpenCenter(game);
			int crystals = Label(screen, "mRealBalanceLable");
			// The second slot opens at level 10 or for its price of 5 crystals.
			Assert.Matches("Closed_1_DLFTrainingCenterSkillItem\\(Clone\\)[^*]*?mUnlockedLabelLevel: \"10\"[^*]*?mUnlockedWithLevelCost: \"5\"", screen);
			game.Send("click " + Slots + "Closed_1_DLFTrainingCenterSkillItem(Clone)");
			Assert.Contains("mCostValueLabel: \"5\"", game.WaitForScreen("DialogYesNo(Clone)", 10));
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			Assert.Contains("\"name\":\"DLFUnlockDragonSelectedSkillSlotCommand\",\"params\":{\"dragon_id\":7,\"locked_slot_id\":1",
				game.WaitForAction("DLFUnlockDragonSelectedSkillSlotCommand"));
			screen = game.WaitForScreen(" 1_DLFTrainingCenterSkillItem(Clone)", 10);
			Assert.DoesNotContain("Closed_1_", screen);
			Assert.Equal(crystals - 5, Label(screen, "mRealBalanceLable"));
		}
	}

	[Fact]
	public void TappingTheCenterAfterTheTrainingsTimeFinishesIt()
	{
		// The state laid over: the center's hour of training the fire claw into Ember's first slot has passed.
		using (var game = new GameRun(state: "training_done.json"))
		{
			game.CloseDailyRewards();
			game.Send("wait 5");
			game.Send("tap 8");
			string screen = game.WaitForScreen("DLFScreenTrainingStudySkill(Clone)", 10);
			Assert.Contains("mDragonName: \"Ember ", screen);
			Assert.Matches("mLearnedItem[^*]*?SkillName: \"fire_claw\"", screen);
			Assert.Contains("\"name\":\"DLFFinishDragonTraining\",\"params\":{\"training_center_id\":8", game.WaitForAction("DLFFinishDragonTraining"));
		}
	}

	[Fact]
	public void ShortOfCoinsTheTrainingIsBoughtWithCrystalsForTheRest()
	{
		// The state laid over: 50 coins of the 100 asked; the 50 short cost 5 crystals at level 1's rate.
		using (var game = new GameRun(state: "few_coins.json"))
		{
			int crystals = Label(OpenCenter(game), "mRealBalanceLable");
			game.Send("click " + Slots + "0_DLFTrainingCenterSkillItem(Clone)");
			game.WaitForScreen("0_DLFTraininngSkillItem(Clone)", 10);
			game.Send("click " + Center + "mSelectSkillState/mSkillSelectionPanel/0_column/DraggableScrollView/0_DLFTraininngSkillItem(Clone)/mTCSkillItem");
			game.Send("click " + Center + "mConfirmationState/mButtonConfirm");
			string screen = game.WaitForScreen("DialogBuyForEssences(Clone)", 10);
			Assert.Contains("Label: \"Get for 5\"", screen);
			Assert.DoesNotContain("BuildButton\n", screen);
			game.Send("click GuiManager/Dialogs/DialogBuyForEssences(Clone)/BuyForRealButton");
			game.WaitForScreen("DialogYesNo(Clone)", 10);
			game.Send("click GuiManager/Dialogs/DialogYesNo(Clone)/mYesButton");
			Assert.Contains("\"learn_item_id\":3,\"replace_item_id\":1,\"dragon_id\":7,\"slot_id\":0,\"buy_for_real_cost\":true", game.WaitForAction("DLFInitiateDragonTraining"));
			screen = game.Screen();
			Assert.Equal(0, Label(screen, "mGameBalanceLable"));
			Assert.Equal(crystals - 5, Label(screen, "mRealBalanceLable"));
		}
	}
}
