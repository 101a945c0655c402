/*
 * Sets up the game's command registry and its module objects on the shared global context.
 * InitCommandsCommand.execute first clears Executors. It then passes each command class with its
 * string key to Executors.bind, and each guild action as a Closure over context.player.guild to
 * Executors.bind_function, chaining flag calls on whatever those return; cheat commands are added
 * only when the environment info "env" equals "development". InitModulesCommand.execute assigns
 * new Player, Random, Map and other module objects to globals.context, so context.player must
 * already hold a Player when InitCommandsCommand.execute runs. Both classes also answer dynamic
 * reads and calls of "execute" through the HxObject hash hooks.
 */
using System;


namespace mimevel.commands.init{
	/// <summary>
	/// Command object whose only behaviour is execute, which fills the Executors registry; it
	/// declares no fields, so one instance holds nothing between runs and can be executed again.
	/// </summary>
	public class InitCommandsCommand : global::haxe.lang.HxObject
	{
		
		/// <summary>
		/// The EmptyObject overload does not call the static constructor body below; since that
		/// body is empty, both constructors give the same stateless object.
		/// </summary>
		public InitCommandsCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public InitCommandsCommand()
		{
			// Default construction goes through the static constructor body, which the EmptyObject
			// overload bypasses.
			global::mimevel.commands.init.InitCommandsCommand.__hx_ctor_mimevel_commands_init_InitCommandsCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_init_InitCommandsCommand(global::mimevel.commands.init.InitCommandsCommand __hx_this)
		{
		}
		
		
		/// <summary>
		/// Registers every command key in a fixed order: clear, class commands, guild closures, the
		/// shared "fake" handler, then development cheats. The key string is what a caller must
		/// send to reach each command, and keys follow no single style (compare "buy" with
		/// "InitMonthDailyRewardsCommand" or "DLFStartBattle"), so a new caller must copy the key
		/// exactly as written here rather than derive it from the class name.
		/// </summary>
		public virtual   void execute()
		{
			// Clearing runs before any bind, so a repeated execute starts from the state clear
			// leaves instead of layering this list on top of earlier bindings.
			global::mimevel.core.Executors.clear();
			// Each bind pairs a command class, given as a System.Type, with its key; no command
			// object is created here, only the Type goes to Executors.
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SessionStartCommand), "session_start");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.AddApplication), "add_application");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SharingCommand), "share");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.WearArmorCommand), "wear_armor");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.UnwearArmorCommand), "unwear_armor");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.AugmentArmorCommand), "augment_armor");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.MergeArmorsCommand), "merge_armors");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.InsertAmuletCommand), "insert_amulet");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.RemoveAmuletCommand), "remove_amulet");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.FirstTimeGameCenterRewardCommand), "first_time_game_center_reward");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.FirstTimeFacebookRewardCommand), "first_time_facebook_reward");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.InitMonthDailyRewardsCommand), "InitMonthDailyRewardsCommand");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.GetMonthDailyRewardCommand), "GetMonthDailyRewardCommand");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SellDeferredRewardCommand), "SellDeferredRewardCommand");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.GetDeferredRewardCommand), "GetDeferredRewardCommand");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.ConvertRandomRewardTypeCommand), "ConvertRandomRewardTypeCommand");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SkipTutorialCommand), "skip_tutorial");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SetQuestKnownCommand), "set_quest_known");
			// Short generic keys such as "buy", "tick", "click" and "sell" are each bound to one
			// specific class (BuyMapItemCommand for "buy"), so a new command of a similar kind
			// needs its own key rather than one of these.
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.BuyMapItemCommand), "buy");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.TickMapItemCommand), "tick");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.ClickCommand), "click");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.BuyNextStateCommand), "buy_next_state");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.BuyEggCommand), "buy_egg");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.HatchDragonCommand), "hatch");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.RenameDragonCommand), "rename");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.PlantCropCommand), "plant_crop");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.FeedDragonCommand), "feed");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SelectPerkCommand), "select_perk");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.BreedDragonCommand), "breed");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.StartDragonEvolutionCommand), "start_dragon_evolution");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.CollectCashCommand), "collect");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.MoveItemCommand), "move");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.BuyWealthCommand), "buy_wealth");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SellCommand), "sell");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.BuyIslandCommand), "buy_island");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.UpgradeCommand), "upgrade");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.UpgradeTickCommand), "upgrade_tick");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SummonIslandCommand), "summon_island");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.CleanObstacleCommand), "clean_obstacle");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.CleanObstacleDragonCommand), "clean_obstacle_dragon");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.BuyObstacleDragonCommand), "buy_obstacle_dragon");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.PlaceDragonCommand), "place");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.BuyQuestStateCommand), "buy_quest_state");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.ResetPerksCommand), "reset_perks");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.CollectAchievementRewardCommand), "collect_achievement_reward");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.CollectQuestRewardCommand), "collect_quest_reward");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SavePlayerAchievementCommand), "save_player_achievement");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.DeletePlayerAchievementCommand), "delete_player_achievement");
			// Immediate() is called on the value bind returns, which is why bind must return an
			// object offering these flag methods; before the guild section this is the only class
			// binding that chains a flag.
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.UseServiceResultCommand), "use_service_result").Immediate();
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SendGiftCommand), "send_gift");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SendWishCommand), "send_wish");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.DisposeWishCommand), "dispose_wish");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.CleanDragonQuestCommand), "clean_dragon_quest");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.InterruptDragonQuestCommand), "interrupt_dragon_quest");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.CollectEssencesCommand), "collect_essences");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.CollectRewardDragonQuestCommand), "collect_reward_dragon_quest");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.CalculateNextDragonQuestCommand), "calculate_next_dragon_quest");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.RerandomRewardForDragonQuestCommand), "rerandom_reward_dragon_quest");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.StartDragonQuestCommand), "start_dragon_quest");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SetNewsSeenCommand), "set_news_seen");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SellResourcesCommand), "sell_resources");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SellMagicLabRewardCommand), "sell_magic_lab_reward");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SellAmplifierEssencesCommand), "sell_amplifier_essences");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SprayMapDragonCommand), "spray_map_dragon");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.GiftForReviewStatusReportCommand), "gift_for_review_status_report");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SaveFriendsInviteDateCommand), "save_friends_invite_date");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.TickParameterCommand), "TickParameterCommand");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.ConfirmFriendCommand), "confirm_friend");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.StartCraftCommand), "start_craft");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SellForgeItemCommand), "sell_forge_item");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.UpgradeResourceStorageCommand), "upgrade_resource_storage");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SetFriendHelpCommand), "set_friend_help");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.SetInviteGiftsCommand), "set_invite_gifts");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.ReceiveInviteGiftsCommand), "receive_invite_gifts");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.CreateClawCommand), "create_claw");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.CleanClawsCommand), "clean_claws");
			// dlf battle and league commands: the first eight keys are the class names without the
			// trailing "Command" (DLFUpdateLeagueCommand becomes "DLFUpdateLeague"), while the
			// last six keys keep the full class name, such as "DLFUpdateTournamentCommand".
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.dlf.DLFUpdateLeagueCommand), "DLFUpdateLeague");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.dlf.DLFUpdateDragonTeamCommand), "DLFUpdateDragonTeam");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.dlf.DLFStartBattleCommand), "DLFStartBattle");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.dlf.DLFEndBattleCommand), "DLFEndBattle");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.dlf.DLFTurnActionCommand), "DLFTurnAction");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.dlf.DLFUpdateEnergyCommand), "DLFUpdateEnergy");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.dlf.DLFInitiateDragonTrainingCommand), "DLFInitiateDragonTraining");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.dlf.DLFFinishDragonTrainingCommand), "DLFFinishDragonTraining");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.dlf.DLFUpdateDragonAvailableSkillsCommand), "DLFUpdateDragonAvailableSkillsCommand");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.dlf.DLFUnlockDragonSelectedSkillSlotCommand), "DLFUnlockDragonSelectedSkillSlotCommand");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.dlf.DLFUpdateTournamentCommand), "DLFUpdateTournamentCommand");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.dlf.DLFCollectTournamentRewardsCommand), "DLFCollectTournamentRewardsCommand");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.dlf.DLFTournamentSetRankCommand), "DLFTournamentSetRankCommand");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.dlf.DLFUpdateDragonsTeamPowerCommand), "DLFUpdateDragonsTeamPowerCommand");
			// These classes sit in the mimevel.commands namespace rather than first_line; the
			// namespace in typeof must match where each class is declared, while the key is chosen
			// independently of it.
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.CollectFriendCashCommand), "collect_friend");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.CompleteBuildCommand), "complete_build");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.FinishBreedCommand), "finish_breed");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.SellMapItemCommand), "sell_map_item");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.SellMapDragonCommand), "sell_map_dragon");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.CompleteCleanCommand), "complete_clean");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.CompleteCleanDragonCommand), "complete_clean_dragon");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.CompleteDragonQuestCommand), "complete_dragon_quest");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.FinishDragonQuestCommand), "finish_dragon_quest");
			// This key is used as written and is not built from the class name
			// RandomRewardForDragonQuestCommand, so callers must send exactly this string.
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.RandomRewardForDragonQuestCommand), "randon_reward_dragon_quest");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.UseDeferredItemCommand), "use_deferred_item");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.SwitchRuinCommand), "switch_ruin");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.SetPlayerNameCommand), "set_player_name");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.ClearNewTokensCounterCommand), "clear_new_tokens_counter");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.UpdateAdStateCommand), "update_ad_state");
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.UpdateStateOnCannotShowAdCommand), "update_ad_state_on_cannot_show_ad");
			// The only class binding that carries InGuild and Skippable; from here on guild
			// actions are registered with bind_function and a callable instead of a Type.
			global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.first_line.Guild_UseGuildServiceResultCommand), "Guild_UseGuildServiceResultCommand").InGuild().Skippable();
			// bind_function registers a callable instead of a class: each Closure names a method
			// on context.player.guild together with the integer the runtime pairs with that name,
			// as __hx_getField below does for execute. context.player.guild is evaluated here,
			// when execute runs, so a Player assigned afterwards is not the one these closures
			// were built on until execute runs again.
			global::mimevel.core.Executors.bind_function("Guild_TestCallCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "guildTestCall", 478119651)).InGuild().Dev();
			global::mimevel.core.Executors.bind_function("Guild_Debug_BecomeHead", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "debug_becomeHead", 743208627)).InGuild().Dev();
			// Flag chains vary entry by entry: Delayed, InGuild, Skippable, ServerCommand, Worker
			// and Dev are combined freely, and Guild_UpdateMuteCommand,
			// Guild_UpdatePreferencesCommand, Guild_ReleaseHelpCooldownCommand and
			// Guild_RespondFriendshipRequest carry none; what each flag does is decided inside
			// Executors, not here.
			global::mimevel.core.Executors.bind_function("Guild_SendPrivateMessageCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "sendPrivateMessage", 1675753068)).Delayed().Dev();
			global::mimevel.core.Executors.bind_function("Guild_CreateGuildCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "sendCreateGuild", 209778863)).Delayed().Skippable();
			global::mimevel.core.Executors.bind_function("Guild_JoinOpenGuildCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "sendJoinOpenGuild", 1360864727)).Delayed().Skippable();
			global::mimevel.core.Executors.bind_function("Guild_RespondInviteCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "sendRespondInvite", 1664365206)).Delayed().Skippable();
			global::mimevel.core.Executors.bind_function("Guild_RespondRequestEntryCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "sendRespondRequestEntry", 202408752)).InGuild().Skippable();
			global::mimevel.core.Executors.bind_function("Guild_KickCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "sendKick", 1524094254)).InGuild().Skippable();
			global::mimevel.core.Executors.bind_function("Guild_LeaveGuildCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "sendLeaveGuild", 1198626980)).InGuild().Skippable();
			global::mimevel.core.Executors.bind_function("Guild_RemoveGuildCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "sendRemoveGuild", 1631166055)).InGuild().Skippable();
			global::mimevel.core.Executors.bind_function("Guild_RequestEntryCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "requestEntry", 207104675)).Delayed().Skippable();
			global::mimevel.core.Executors.bind_function("Guild_RecieveSharedMessageCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "recieveSharedMessage", 988884295)).InGuild().ServerCommand();
			global::mimevel.core.Executors.bind_function("Guild_RecieveRecallOldEntryRequestCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "receiveRecallOldEntryRequest", 33959568)).InGuild().ServerCommand().Skippable();
			// The only binding in this method that chains Worker, on top of InGuild and
			// ServerCommand.
			global::mimevel.core.Executors.bind_function("Guild_WipeUnusedHelps", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "wipeUnusedHelps", 775524949)).InGuild().ServerCommand().Worker();
			global::mimevel.core.Executors.bind_function("Guild_ChangeCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "change", 930255216)).InGuild();
			global::mimevel.core.Executors.bind_function("Guild_InviteCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "invite", 534507977)).InGuild();
			global::mimevel.core.Executors.bind_function("Guild_AnnouncementAddCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "announcementAdd", 2014458778)).InGuild();
			global::mimevel.core.Executors.bind_function("Guild_AnnouncementDeleteCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "announcementDelete", 1189736530)).InGuild();
			global::mimevel.core.Executors.bind_function("Guild_UpdateMuteCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "updateMute", 18504066));
			global::mimevel.core.Executors.bind_function("Guild_UpdatePreferencesCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "updateGuildPreferences", 2098567150));
			global::mimevel.core.Executors.bind_function("Guild_AssignNewRoleCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "assignNewRole", 1962814855)).InGuild();
			global::mimevel.core.Executors.bind_function("Guild_HelpRequestCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "requestHelp", 1584173488)).InGuild();
			global::mimevel.core.Executors.bind_function("Guild_ReleaseHelpCooldownCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "releaseHelpCooldown", 1412842483));
			global::mimevel.core.Executors.bind_function("Guild_RespondHelpCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "respondHelp", 1341634230)).InGuild();
			global::mimevel.core.Executors.bind_function("Guild_RecieveHelpCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "recieveHelp", 921361340)).InGuild();
			global::mimevel.core.Executors.bind_function("Guild_FillSelfEnergyHelpRequestCommand", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "fillSelfEnergyHelpRequest", 1248188919)).InGuild();
			global::mimevel.core.Executors.bind_function("Guild_RequestFriendship", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "requestFriendship", 1388408137)).InGuild();
			global::mimevel.core.Executors.bind_function("Guild_RespondFriendshipRequest", new global::haxe.lang.Closure(global::haxe.root.globals.context.player.guild, "respondFriendship", 305601231));
			// The handler for "fake" is shared: __hx_current caches the first instance created, so
			// every later execute binds that same object instead of allocating a new one.
			global::mimevel.commands.init.InitCommandsCommand_execute_189__Fun fakeFunction;
			if (global::mimevel.commands.init.InitCommandsCommand_execute_189__Fun.__hx_current != null)
			{
				fakeFunction = global::mimevel.commands.init.InitCommandsCommand_execute_189__Fun.__hx_current;
			}
			else
			{
				fakeFunction = new global::mimevel.commands.init.InitCommandsCommand_execute_189__Fun();
				global::mimevel.commands.init.InitCommandsCommand_execute_189__Fun.__hx_current = fakeFunction;
			}
			
			// The "fake" key gets a one-argument handler whose invoke returns null and changes no
			// state.
			global::mimevel.core.Executors.bind_function("fake", fakeFunction);
			// Runtime.eq compares the "env" info with "development" by the runtime's dynamic
			// equality; on any other value these cheat keys are simply not bound, and because of
			// the clear above they are also absent if an earlier run had bound them.
			if (global::haxe.lang.Runtime.eq(global::haxe.root.globals.context.env.getInfo("env"), "development"))
			{
				// Cheat commands are both gated by the environment check above and marked with Dev
				// on their binding.
				global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.cheats.GiveResourceCommand), "cheat_give_resource").Dev();
				global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.cheats.SetLevelCommand), "cheat_set_level").Dev();
				global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.cheats.RemoveObstaclesCommand), "cheat_remove_obstacles").Dev();
				global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.cheats.GiveItemCommand), "cheat_give_item").Dev();
				global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.cheats.CraftItem), "cheat_craft_item").Dev();
				global::mimevel.core.Executors.bind(typeof(global::mimevel.commands.cheats.InjectCommand), "cheat_inject").Dev();
			}
		}
		
		
		/// <summary>
		/// Dynamic field read: only the hash is compared, not the field string; a match with the
		/// execute hash returns a new Closure bound to this on every call, so two reads give two
		/// distinct function objects. Any other hash is handled by HxObject.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			int __temp_hash101 = hash;
			if (__temp_hash101 == 1275922997)
			{
				return new global::haxe.lang.Closure(this, "execute", 1275922997);
			}
			
			return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
		}
		
		
		/// <summary>
		/// Dynamic call: the execute hash runs execute and returns null, since execute has no
		/// result, and dynargs is not used for it; other hashes go to the base implementation.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			int __temp_hash102 = hash;
			if (__temp_hash102 == 1275922997)
			{
				this.execute();
				return default(object);
			}
			
			return base.__hx_invokeField(field, hash, dynargs);
		}
		
		
	}
}


namespace mimevel.commands.init{
	/// <summary>
	/// Function object bound under the "fake" key; it takes a single argument and always returns
	/// null.
	/// </summary>
	public class InitCommandsCommand_execute_189__Fun : global::haxe.lang.Function
	{
		
		/// <summary>
		/// Passes 1 as the first argument to haxe.lang.Function, matching the single argument that
		/// __hx_invoke1_o accepts.
		/// </summary>
		public InitCommandsCommand_execute_189__Fun() : base(1, 0)
		{
		}
		
		
		/// <summary>
		/// When __fn_dyn1 is Runtime.undefined the argument is taken from __fn_float1, otherwise
		/// from __fn_dyn1; either way the value is held only in a local and the call returns null.
		/// </summary>
		public override   object __hx_invoke1_o(double __fn_float1, object __fn_dyn1)
		{
			object fake = ( ( __fn_dyn1 == global::haxe.lang.Runtime.undefined ) ? ((object) (__fn_float1) ) : ((object) (__fn_dyn1) ) );
			return default(object);
		}
		
		
		/// <summary>
		/// Static cache for the shared instance, set on the first InitCommandsCommand.execute that
		/// finds it null and reused by every later call.
		/// </summary>
		public static global::mimevel.commands.init.InitCommandsCommand_execute_189__Fun __hx_current;
		
	}
}


namespace mimevel.commands.init{
	/// <summary>
	/// Command object whose execute creates the game's module objects on globals.context; like
	/// InitCommandsCommand it declares no fields of its own.
	/// </summary>
	public class InitModulesCommand : global::haxe.lang.HxObject
	{
		
		/// <summary>
		/// Bypasses the static constructor body; that body is empty, so the result matches the
		/// default constructor.
		/// </summary>
		public InitModulesCommand(global::haxe.lang.EmptyObject empty)
		{
		}
		
		
		public InitModulesCommand()
		{
			// Runs the static constructor body, which has nothing to initialise.
			global::mimevel.commands.init.InitModulesCommand.__hx_ctor_mimevel_commands_init_InitModulesCommand(this);
		}
		
		
		public static   void __hx_ctor_mimevel_commands_init_InitModulesCommand(global::mimevel.commands.init.InitModulesCommand __hx_this)
		{
		}
		
		
		/// <summary>
		/// Assigns a new instance to each module field on globals.context, replacing whatever was
		/// there, so state held by earlier modules is no longer reachable through the context
		/// afterwards. Anything that captured an old module before this call, such as the guild
		/// closures made by InitCommandsCommand.execute, keeps the old object.
		/// </summary>
		public virtual   void execute()
		{
			// context.player is assigned here; InitCommandsCommand.execute reads
			// context.player.guild, so this line has to have run before that method.
			global::haxe.root.globals.context.player = new global::mimevel.modules.Player();
			global::haxe.root.globals.context.random = new global::mimevel.modules.Random();
			global::haxe.root.globals.context.gifts = new global::mimevel.modules.Gifts();
			global::haxe.root.globals.context.quest = new global::mimevel.modules.Quest();
			global::haxe.root.globals.context.map = new global::mimevel.modules.Map();
			global::haxe.root.globals.context.actionEffects = new global::mimevel.modules.ActionEffects();
			global::haxe.root.globals.context.market = new global::mimevel.modules.Market();
			// VisualEffect receives a Closure over context.storage and its "set_event" method;
			// storage is not created in this method, so it must already be on the context, and the
			// object it holds at this moment is the one captured.
			global::haxe.root.globals.context.visualEffect = new global::mimevel.modules.VisualEffect(((global::haxe.lang.Function) (new global::haxe.lang.Closure(global::haxe.root.globals.context.storage, "set_event", 482283645)) ));
			global::haxe.root.globals.context.events = new global::mimevel.modules.Events();
			global::haxe.root.globals.context.forge = new global::mimevel.modules.ForgeModule();
			global::haxe.root.globals.context.tokens = new global::mimevel.modules.DragonTokens();
		}
		
		
		/// <summary>
		/// Same dynamic read hook as in InitCommandsCommand: the execute hash yields a fresh
		/// Closure over this on each call, and every other hash goes to HxObject.
		/// </summary>
		public override   object __hx_getField(string field, int hash, bool throwErrors, bool isCheck, bool handleProperties)
		{
			int __temp_hash103 = hash;
			if (__temp_hash103 == 1275922997)
			{
				return new global::haxe.lang.Closure(this, "execute", 1275922997);
			}
			
			return base.__hx_getField(field, hash, throwErrors, isCheck, handleProperties);
		}
		
		
		/// <summary>
		/// The execute hash runs execute and returns null; dynargs is not used, and other hashes
		/// fall through to the base.
		/// </summary>
		public override   object __hx_invokeField(string field, int hash, global::haxe.root.Array dynargs)
		{
			int __temp_hash104 = hash;
			if (__temp_hash104 == 1275922997)
			{
				this.execute();
				return default(object);
			}
			
			return base.__hx_invokeField(field, hash, dynargs);
		}
		
		
	}
}
