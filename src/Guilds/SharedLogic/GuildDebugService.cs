/*
 * Draws an IMGUI debug panel of buttons that drive the guild shared logic by hand. Once its
 * container is set, the service subscribes to the IMGUI drawing service, and OnGui builds the
 * buttons. A click sends one command, query or web request, with arguments built from fixed values
 * or from the player's state read out of IDataCenter. Most buttons aim at the player's own id or
 * current guild, so a single client can exercise invite, entry, mute, kick and role flows. The
 * last button raises level and resources through CheatCommands.
 */
using System.Linq;
using Guilds.Models;
using Guilds.Models.Services;
using Guilds.Views;
using UnityEngine;

namespace Guilds.SharedLogic
{
    [InstantiateAtRegister]
    class GuildDebugService : ServiceBase, IGuildDebugService
    {
        /// <summary>
        /// The base call runs first, and then this service registers itself with the drawing
        /// service that calls OnGui.
        /// </summary>
        public override void OnContainerSet()
        {
            base.OnContainerSet();

            Use<IIMGuiDrawingService>().Subscribe(this);
        }

        /// <summary>
        /// GUILayout.Button returns true only on the pass in which it was clicked, so each block
        /// below runs once per click.
        /// </summary>
        public void OnGui()
        {
            if (GUILayout.Button("Create test view"))
                Use<IGuiManager>().CreateView<TestGuildView>();

            // Forces the game data to be saved at once, passing true to the loader.
            if (GUILayout.Button("Batch"))
                Use<IGameDataLoader>().SaveGameDataImmidiately(true);

            if (GUILayout.Button("TestCallCommand"))
                Use<IGuildSharedLogicCommands>().TestCallCommand();

            if (GUILayout.Button("BecomeHead"))
                Use<IGuildSharedLogicCommands>().BecomeHead();

            if (GUILayout.Button("CreateHelpRequest"))
            {
                // Sends a help request for the fixed item id energy_small.
                var args = new GuildHelpRequestArguments
                {
                    ItemId = "energy_small",
                };

                Use<IGuildSharedLogicCommands>().SendHelpRequest(args);
            }

            if (GUILayout.Button("Wipe helps"))
                Use<IGuildSharedLogicCommands>().WipeHelps();

            if (GUILayout.Button("Is able to help"))
            {
                // First takes the key of the first chat entry whose value is a HelpRequestMessage.
                // It throws InvalidOperationException when the chat holds none.
                var args = new GuildHelpResponseArguments
                {
                    MessageId = Use<IDataCenter>().Guild.Chat.ChatMessages.First(m => m.Value is Models.Messages.Chat.HelpRequestMessage).Key
                };

                var canHelp = Use<IGuildSharedLogicQueries>().CanHelp(args);

                // The log shows TRUE only when CanHelp returns ErrorCode.Ok. Any other code logs
                // FALSE, and the specific code is not shown.
                Debug.Log("Is able to help: " + (canHelp == ErrorCode.Ok).ToString().ToUpper());
            }

            if (GUILayout.Button("RespondHelp"))
            {
                var args = new GuildHelpResponseArguments
                {
                    MessageId = Use<IDataCenter>().Guild.Chat.ChatMessages.First(m => m.Value is Models.Messages.Chat.HelpRequestMessage).Key
                };

                Use<IGuildSharedLogicCommands>().RespondHelp(args);
            }

            if (GUILayout.Button("Is able to recieveHelp"))
            {
                // This query returns a bool directly rather than an ErrorCode.
                var isAbleToRecieveHelp = Use<IGuildSharedLogicQueries>().IsAbleToRevieveHelp();

                Debug.Log("Is able to recieveHelp: " + isAbleToRecieveHelp.ToString().ToUpper());
            }

            if (GUILayout.Button("RecieveHelp"))
            {
                Use<IGuildSharedLogicCommands>().RecieveHelp();
            }

            if (GUILayout.Button("CreateGuild"))
            {
                // Creates an open guild with fixed texts, a random emblem and a minimum entry
                // level of 3.
                Use<IGuildSharedLogicCommands>().CreateGuild(new GuildCreationArguments()
                {
                    Name = "SuperGuild",
                    Description = "Guild for guild members",
                    Emblem = Emblem.CreateRandom(),
                    GuildType = GuildType.Open,
                    MinimumEntryLevel = 3
                });
            }

            if (GUILayout.Button("LeaveGuild"))
            {
                Use<IGuildSharedLogicCommands>().LeaveGuild(new GuildLeavingArguments()
                {
                    GuildId = Use<IDataCenter>().Guild.CurrentGuild.GuildId
                });
            }

            // BeginHorizontal and EndHorizontal must pair within the same IMGUI pass. The three
            // buttons between them are laid out on one row.
            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("Invite"))
                {
                    // The invitee is the player themself, and the screen is tagged as Debug.
                    Use<IGuildSharedLogicCommands>().Invite(new InvitationRequestArguments()
                    {
                        InviteeId = Use<IDataCenter>().Guild.PlayerId,
                        ScreenName = ScreenName.Debug
                    });
                }

                if (GUILayout.Button("Accept"))
                {
                    // LastOrDefault takes the last invitation in the order the Values collection
                    // enumerates. If there is none it yields null, and reading message.Id then
                    // throws NullReferenceException.
                    var message = Use<IDataCenter>().Guild.Chat.IncomingMessages.Values.OfType<Models.Messages.Incoming.InvitationRequestMessage>().LastOrDefault();

                    // Accepts as the player. The statistics are built from the player's current
                    // guild, and the inviting guild is read from the message.
                    Use<IGuildSharedLogicCommands>().RespondInvite(new InvitationResponseArguments()
                    {
                        MessageId = message.Id,
                        State = Models.Requests.RequestState.Accepted,
                        StatisticsInfo = new StatisticsInfo(Use<IDataCenter>().Guild.CurrentGuild),
                        InvitingGuildId = message.InvitationRequest.InvitingGuildId,
                        IncomerId = Use<IDataCenter>().Guild.PlayerId,
                        EntryWay = EntryWay.Invite
                    });
                }

                if (GUILayout.Button("Reject"))
                {
                    var message = Use<IDataCenter>().Guild.Chat.IncomingMessages.Values.OfType<Models.Messages.Incoming.InvitationRequestMessage>().LastOrDefault();

                    // Sends the same arguments as Accept, except that the state is Rejected.
                    Use<IGuildSharedLogicCommands>().RespondInvite(new InvitationResponseArguments()
                    {
                        MessageId = message.Id,
                        State = Models.Requests.RequestState.Rejected,
                        StatisticsInfo = new StatisticsInfo(Use<IDataCenter>().Guild.CurrentGuild),
                        InvitingGuildId = message.InvitationRequest.InvitingGuildId,
                        IncomerId = Use<IDataCenter>().Guild.PlayerId,
                        EntryWay = EntryWay.Invite
                    });
                }
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("RequestEntry"))
                {
                    // Requests entry into the guild the player is currently in, with statistics
                    // built from that guild.
                    Use<IGuildSharedLogicCommands>().RequestEntry(new EntryRequestArguments()
                    {
                        EntryGuildId = Use<IDataCenter>().Guild.CurrentGuild.GuildId,
                        StatisticsInfo = new StatisticsInfo(Use<IDataCenter>().Guild.CurrentGuild)
                    });
                }

                if (GUILayout.Button("Accept"))
                {
                    var message = Use<IDataCenter>().Guild.Chat.IncomingMessages.Values.OfType<Models.Messages.Incoming.EntryRequestMessage>().LastOrDefault();

                    // The entry request's EntryGuildId is passed as InvitingGuildId, and EntryWay
                    // is set to Invite here as well.
                    Use<IGuildSharedLogicCommands>().RespondRequestEntry(new EntryResponseArguments()
                    {
                        MessageId = message.Id,
                        State = Models.Requests.RequestState.Accepted,
                        InvitingGuildId = message.EntryRequest.EntryGuildId,
                        IncomerId = Use<IDataCenter>().Guild.PlayerId,
                        EntryWay = EntryWay.Invite
                    });
                }

                if (GUILayout.Button("Reject"))
                {
                    var message = Use<IDataCenter>().Guild.Chat.IncomingMessages.Values.OfType<Models.Messages.Incoming.EntryRequestMessage>().LastOrDefault();

                    Use<IGuildSharedLogicCommands>().RespondRequestEntry(new EntryResponseArguments()
                    {
                        MessageId = message.Id,
                        State = Models.Requests.RequestState.Rejected,
                        InvitingGuildId = message.EntryRequest.EntryGuildId,
                        IncomerId = Use<IDataCenter>().Guild.PlayerId,
                        EntryWay = EntryWay.Invite
                    });
                }
            }
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            {
                if (GUILayout.Button("Mute"))
                {
                    // Mute and Unmute send the same arguments for the player's own id, differing
                    // only in IsMuted.
                    Use<IGuildSharedLogicCommands>().UpdateMute(new MutingArguments()
                    {
                        UserId = Use<IDataCenter>().Guild.PlayerId,
                        IsMuted = true
                    });
                }

                if (GUILayout.Button("Unmute"))
                {
                    Use<IGuildSharedLogicCommands>().UpdateMute(new MutingArguments()
                    {
                        UserId = Use<IDataCenter>().Guild.PlayerId,
                        IsMuted = false
                    });
                }
            }
            GUILayout.EndHorizontal();

            if (GUILayout.Button("CanKick"))
            {
                // Runs the kick query with the player as the target in their current guild.
                Use<IGuildSharedLogicQueries>().CanKick(new KickingArguments()
                {
                    KickedId = Use<IDataCenter>().Guild.PlayerId,
                    GuildId = Use<IDataCenter>().Guild.CurrentGuild.GuildId
                });
            }

            if (GUILayout.Button("Kick"))
            {
                Use<IGuildSharedLogicCommands>().Kick(new KickingArguments()
                {
                    KickedId = Use<IDataCenter>().Guild.PlayerId,
                    GuildId = Use<IDataCenter>().Guild.CurrentGuild.GuildId
                });
            }

            if (GUILayout.Button("AssignNewRole"))
            {
                // Assigns the Head role to the player's own id.
                Use<IGuildSharedLogicCommands>().AssignNewRole(new RoleChangingArguments()
                {
                    UserId = Use<IDataCenter>().Guild.PlayerId,
                    GuildRole = GuildRole.Head
                });
            }

            if (GUILayout.Button("GetGuildInfo"))
            {
                // Goes through IServiceExecutor as a GuildInfo web request rather than through the
                // shared logic commands, asking about the current guild.
                Use<IServiceExecutor>().Execute(CustomService.GuildInfo, new Guilds.WebRequests.GuildInfoRequest
                {
                    GuildId = Use<IDataCenter>().Guild.CurrentGuild.GuildId
                });
            }

            if (GUILayout.Button("GODMODE"))
            {
                // Sets the level to 24 and gives gold, real and food 1073741823 each. XP alone
                // receives int.MaxValue.
                var maxLvl = 24;
                const int maxGold = 1073741823;
                const int maxFood = 1073741823;
                const int maxReal = 1073741823;
                CheatCommands.SetLevel(maxLvl);
                CheatCommands.GiveResource("gold", maxGold);
                CheatCommands.GiveResource("real", maxReal);
                CheatCommands.GiveResource("food", maxFood);
                CheatCommands.GiveResource("xp", int.MaxValue);
            }
        }
    }
}
