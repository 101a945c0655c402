/*
 * Watches the local player's energy while that player has an open guild help request for energy,
 * and reports energy gains toward that request. The constructor binds to the player's energy model
 * and to the guild chat's message dictionary. Chat events about the player's own energy help
 * request attach or detach a handler on the energy model's value event. When energy rises and the
 * request in the chat still needs more, the gain is sent as a fill command after a short delay.
 * `_lastEnergy` is the state shared between attaching the handler and each energy update.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Assets.Scripts.GameData.Definitions.GuildHelp;
using Guilds.Models;
using Guilds.Models.Messages.Chat;
using Guilds.Models.Requests;
using Guilds.Models.Services;
using Guilds.Parsing;
using Guilds.SharedLogic;

namespace Assets.Scripts.Guilds.Models
{
    public class EnergyHelpModel: DataCenterModel
    {
        /// <summary>
        /// Energy seen at the previous update. It is reset when the handler is attached, so the
        /// first gain is measured from that moment.
        /// </summary>
        private int _lastEnergy;

        private readonly GuildModel _guild;

        public EnergyHelpModel(GuildModel guild, IServiceContainer container) : base(container)
        {
            _guild = guild;

            // Lambda Expression: p => p.EnergyModel
            var playerParam = Expression.Parameter(typeof (IPlayerModel), "p");
            // Builds `p => p.EnergyModel` as an expression tree by finding the property getter by
            // name. If `GetMethod` finds no getter it returns null, and building the expression
            // throws during construction.
            var energyModelExpression = Expression.Lambda<Func<IPlayerModel, DLFEnergyModel>>(Expression.Property(playerParam, typeof (IPlayerModel).GetMethod("get_EnergyModel")), playerParam);

            // The binder calls `OnEnergyModelChanged` with the old and new values whenever the
            // player's energy model is replaced.
            Binder.BindProperty(Use<IDataCenter>().PlayerModel, energyModelExpression, OnEnergyModelChanged);

            // Lambda Expression: c => c.ChatMessages
            var chatParam = Expression.Parameter(typeof(Chat), "c");
            var chatMessagesExpression = Expression.Lambda<Func<Chat, Dictionary<int, global::Guilds.Models.Messages.Message>>>(Expression.Property(chatParam, typeof(global::Guilds.Models.Chat).GetMethod("get_ChatMessages")), chatParam);

            // `ChatMessagesChanged` receives each dictionary event together with the key and the
            // message it concerns.
            Binder.BindDictionary(_guild.Chat, chatMessagesExpression, ChatMessagesChanged);
        }

        /// <summary>
        /// Moves the energy subscription when the model is swapped. Both helpers act on the model
        /// currently on `PlayerModel`, not on `oldValue` or `newValue`.
        /// </summary>
        private void OnEnergyModelChanged(DLFEnergyModel oldValue, DLFEnergyModel newValue)
        {
            if (oldValue != null)
            {
                UnbindEnergyChanged();
            }

            if (newValue != null)
            {
                BindEnergyChange();
            }
        }

        private void ChatMessagesChanged(DictionaryEvent @event, int key, global::Guilds.Models.Messages.Message item)
        {
            // Only help request messages drive the subscription; other chat message types return
            // here.
            var helpRequestMessage = item as HelpRequestMessage;
            if(helpRequestMessage == null)
            {
                return;
            }

            // Requests raised by other players are ignored.
            if(helpRequestMessage.HelpRequest.RequesterId != Use<IConfig>().UserId)
            {
                return;
            }

            var gameHelpMessages = Use<IDataCenter>().Definitions.HelpRequestItemDefinition.Items;
            // The request's resource definition is looked up by `ResourceDefTypeId` in the help
            // item definitions.
            HelpRequestItemDefinition.Item itemHelpMessage = gameHelpMessages[helpRequestMessage.HelpRequest.ResourceDefTypeId];

            // Only requests whose definition has resource type "energy" attach or detach the
            // energy handler.
            if(itemHelpMessage.ResourceType != "energy")
            {
                return;
            }

            switch (@event)
            {
                case DictionaryEvent.Created:
                case DictionaryEvent.ItemAdded:
                    // A new energy request of the player's own starts listening.
                    // `BindEnergyChange` also resets `_lastEnergy`, so energy gained before the
                    // request is not counted.
                    BindEnergyChange();
                    break;
                case DictionaryEvent.ItemUpdated:
                    // When `GivenAmount` reaches `RequestedAmount` the request is full, and
                    // listening stops.
                    if(RequestFinished(helpRequestMessage.HelpRequest))
                    {
                        UnbindEnergyChanged();
                    }
                    break;
                case DictionaryEvent.ItemRemoved:
                case DictionaryEvent.Cleared:
                // Removing the message, or clearing or nulling the dictionary, also stops
                // listening.
                case DictionaryEvent.Nulled:
                    UnbindEnergyChanged();
                    break;
                default:
                    // Any event value not handled above is rejected with an exception.
                    throw new ArgumentOutOfRangeException("event", @event, null);
            }
        }

        /// <summary>
        /// Turns a rise in energy into a fill command for the player's open help request.
        /// </summary>
        private void OnEnergyChanged(int oldVal, int newVal)
        {
            // Drops and unchanged values return early. For example, 50 to 40 or 50 to 50 sends
            // nothing.
            if (oldVal >= newVal)
            {
                return;
            }

            var guildMember = _guild.PlayerGuildMember;
            // The player's request is found by using the guild member's `HelpRequestId` as a chat
            // message key. With no guild membership, or no message under that key, nothing is
            // sent.
            if (guildMember != null && _guild.Chat.ChatMessages.ContainsKey(guildMember.HelpRequestId))
            {
                var helpRequestMessage =
                    _guild.Chat.ChatMessages[guildMember.HelpRequestId] as HelpRequestMessage;

                HelpRequest request = helpRequestMessage.HelpRequest;

                // Nothing is sent once the request is already full.
                if (!RequestFinished(request))
                {

                    // Only the difference is sent. For example, energy going from 40 to 55 sends
                    // `Energy` 15.
                    var arguments = new FillSelfEnergyRequestArguments
                    {
                        Energy = newVal - oldVal
                    };

                    ScheduleRequestForNextFrame(arguments);
                }
            }
        }

        private void ScheduleRequestForNextFrame(FillSelfEnergyRequestArguments arguments)
        {
            // Defers the command through the coroutine dispatcher with a 0.1 delay, keyed on this
            // model. The captured arguments object is what gets sent when it runs.
            Container.Use<CoroutineDispatcher>().Invoke(this, () => SendSlRequestToFillGivenHelp(arguments), 0.1f);
        }

        private void SendSlRequestToFillGivenHelp(FillSelfEnergyRequestArguments arguments)
        {
            Use<IGuildSharedLogicCommands>().FillSelfEnergyHelpRequest(arguments);
        }

        /// <summary>
        /// Handler for `EnergyValueUpdated`. It pairs the new value with the stored one, then
        /// stores the new value so the next gain is measured from it.
        /// </summary>
        private void OnEnergyChanged(int newVal)
        {
            OnEnergyChanged(_lastEnergy, newVal);
            // Updated only after the call, so the overload above sees the previous value as
            // `oldVal`.
            _lastEnergy = newVal;
        }

        /// <summary>
        /// Records the current energy before subscribing, so the first update compares against the
        /// energy at bind time.
        /// </summary>
        private void BindEnergyChange()
        {
            var playerEnergyModel = Use<IDataCenter>().PlayerModel.EnergyModel;
            _lastEnergy = playerEnergyModel.Energy;
            // Each `+=` adds another handler entry even if one is already attached, and each `-=`
            // in `UnbindEnergyChanged` removes only one.
            Use<IDataCenter>().PlayerModel.EnergyModel.EnergyValueUpdated += OnEnergyChanged;
        }

        private void UnbindEnergyChanged()
        {
            // Removing a handler that is not attached leaves the event unchanged.
            Use<IDataCenter>().PlayerModel.EnergyModel.EnergyValueUpdated -= OnEnergyChanged;
        }

        /// <summary>
        /// A request is finished when the given amount is at least the requested amount. For
        /// example, 10 requested and 10 given returns true, and 10 requested and 9 given returns
        /// false.
        /// </summary>
        bool RequestFinished(HelpRequest request)
        {
            return request.RequestedAmount <= request.GivenAmount;
        }

        /// <summary>
        /// Detaches the energy handler when the guild model is cleared.
        /// </summary>
        public override void Clear()
        {
            UnbindEnergyChanged();
        }
    }
}
