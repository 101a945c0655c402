/*
 * Supplies a guild chat list for the test dialog, drawing messages from either the chat or the
 * incoming dictionary of the guild chat model. The _incoming flag picks the source, and switching
 * it re-points the base list through SetSource. Creator and Password read the current guild and
 * are re-announced whenever that guild changes. Messages are ordered by creation time, and
 * TestChange sends a randomized guild change command.
 */
using System;
using Guilds.Models.Messages;
using Guilds.Models.Services;
using Guilds.SharedLogic;
using UnityEngine;

namespace Guilds.Views
{
    using Guilds.Models;
    using Guilds.Parsing;
    class TestGuildViewModel : SubListVM<Message, MessageElementViewModel>
    {

        /// <summary>
        /// Starts false, so chat messages are shown first and ChatLabel reads "Chat".
        /// </summary>
        private bool _incoming;
        public TestGuildViewModel(IServiceContainer container, IViewModelFactory factory) : base(container, factory)
        {
            Binder.BindProperty(Use<IDataCenter>().Guild, p=>p.CurrentGuild, (value, newValue) => { PropertyChanged(()=>Creator); PropertyChanged(()=>Password);});
            
            // Called in the constructor, so the list is filled before any view binds to it.
            SetSources();
        }

        public string ChatLabel
        {
            get { return _incoming ? "Incoming" : "Chat"; }
        }

        private Guild Guild
        {
            get { return Use<IDataCenter>().Guild.CurrentGuild; }
        }

        public String Creator
        {
            get
            {
                // When the player has no current guild, both Creator and Password return a fixed
                // placeholder.
                return Guild != null ? Guild.Creator.HybridId : "not in guild";
            } 
        }

        public String Password
        {
            get
            {
                return Guild != null ? Guild.Password : "not in guild";
            }
        }

        protected override int CompareViewModels(MessageElementViewModel x, MessageElementViewModel y)
        {
            // Ascending order: earlier messages come first.
            return x.Message.Lifetime.CreationTime.CompareTo(y.Message.Lifetime.CreationTime);
        }

        protected override void InitializeViewModel(Message item, MessageElementViewModel viewModel)
        {
            viewModel.Message = item;
        }
        
        public void SwitchSources()
        {
            // The flag flips first so that both ChatLabel and SetSources read the new value.
            // SetSource then releases the old source and clears the list.
            _incoming = !_incoming;
            PropertyChanged(() => ChatLabel);
            SetSources();
        }

        private void SetSources()
        {
            if (_incoming)
            {
               SetSource(Use<IDataCenter>().Guild.Chat, p=>p.IncomingMessages);
                

            }
            else
            {
               SetSource(Use<IDataCenter>().Guild.Chat, p=>p.ChatMessages);
            }
        }

        public void TestChange()
        {
            var emblem = Emblem.CreateRandom();
            // Range with integer bounds excludes the maximum, giving 1 to 99. For example, 42
            // produces icons "other_42", description "changed description_42" and entry level 42.
            var random = UnityEngine.Random.Range(1, 100);
            var icon = "other_" + random;
            emblem.Background.Icon = icon;
            emblem.Shield.Icon = icon;
            emblem.Symbol.Icon = icon;

            var arguments = new GuildChangeArguments
            {
                Description = "changed description_" + random,
                MinimumEntryLevel = random,
            };
            var values = Enum.GetValues(typeof (GuildType));
            // The exclusive upper bound lets every defined GuildType index be picked.
            arguments.GuildType = (GuildType)values.GetValue(UnityEngine.Random.Range(0, values.Length));
            Use<IGuildSharedLogicCommands>().ChangeGuild(arguments);
        }
    }
}
