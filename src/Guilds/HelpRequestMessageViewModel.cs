/*
 * Backs the help request card by reading the requester, the given and requested amounts and the
 * resource type from the message's help request. It also asks the shared logic whether the player
 * can help. The resource type is resolved through the help item definitions to a resource id and
 * then to an icon name. TryHelp blocks the button and sends RespondHelp with the message id.
 */
using System;
using System.Collections.Generic;
using GuildChat;
using Guilds.Models;
using Guilds.Models.Messages.Chat;
using Guilds.Models.Services;
using Guilds.SharedLogic;
using Assets.Scripts.GameData.Definitions.GuildHelp;

namespace Guilds
{
    public class HelpRequestMessageViewModel : MessageBaseViewModel<HelpRequestMessage> {

        public HelpRequestMessageViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
        }

        public UserId UserId { get { return request.RequesterId; } }

        public int Progress { get { return request.GivenAmount; } }

        public int MaxProgress { get { return request.RequestedAmount;} }

        private bool blockButtons;

        public bool BlockButtons
        {
            get { return blockButtons; }
            protected set
            {
                blockButtons = value;
                PropertyChanged(() => BlockButtons);
            }
        }

        public string RecourceIconName { get
            {
                // Ids listed in monkeyIconMap use the mapped icon name. Any other id uses the
                // IconId of its definition, which must resolve to an IObjectDefinitionDescription.
                return monkeyIconMap.ContainsKey(resourceDefName) ? monkeyIconMap[resourceDefName] : GetResourceDef(resourceDefName).IconId;
            }
        }


        public bool AvtiveHelpButton {
            get {
                
                // A message id of 0 hides the button. Otherwise the button shows when help is
                // possible or when only resources are short, and the query runs once per
                // comparison.
                return
                    data.Id.Value != 0 &&
                    (HelpAvailabilityResult.IsOk() || HelpAvailabilityResult == ErrorCode.NotEnoughResources);
            }
        }


        public ErrorCode HelpAvailabilityResult
        {
            get { return Use<IGuildSharedLogicQueries>().CanHelp(arg); }
        }

        private string resourceDefName
        {
            // ResourceDefTypeId indexes the definition's Items to get the resource id.
            get { return requestDef.Items[request.ResourceDefTypeId].ResourceId; }
        }

        private HelpRequestItemDefinition requestDef
        {
            get { return Use<IDataCenter>().Definitions.HelpRequestItemDefinition; }
        }

        private Models.Requests.HelpRequest request
        {
            get { return data.HelpRequest; }
        }


        private Dictionary<string, string> monkeyIconMap = new Dictionary<string, string> {{"game_balance", "icon_quest_gold_0"}};

        private GuildHelpResponseArguments arg
        {
            // Built on each access, so queries and commands use the current message id.
            get
            {
                return new GuildHelpResponseArguments()
                {
                    MessageId = data.Id.Value,
                };
            }
        }

        protected override void Init(uGUI.Carousel.IData _data)
        {
            // The same message still re-raises Progress and the button state, since the given
            // amount and the availability can change while the card shows it.
            if (_data == data)
            {
                PropertyChanged(() => Progress);
                PropertyChanged(() => AvtiveHelpButton);
                return;
            }

            base.Init(_data);
            BlockButtons = false;

            PropertyChanged(() => UserId);
            PropertyChanged(() => RecourceIconName);
            PropertyChanged(() => AvtiveHelpButton);
            PropertyChanged(() => Progress);
        }

        public void TryHelp()
        {
            BlockButtons = true;
            Use<IGuildSharedLogicCommands>().RespondHelp(arg);
        }

        private IObjectDefinitionDescription GetResourceDef(string defName)
        {
            return Use<IDataCenter>().Definitions.GetDefinition(defName) as IObjectDefinitionDescription ;           
        }
    }
}
