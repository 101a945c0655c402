/*
 * A test dialog that lists chat messages as MessageElement views and shows the current guild's
 * creator and password. One button switches the view model between its two message sources and
 * displays the resulting label. An optional second button asks the view model to apply a random
 * guild change. Text fields are kept current through bindings added on top of the base list
 * binding.
 */
using Guilds.Models;
using UnityEngine.UI;

namespace Guilds.Views
{
    using Garsatia.Core.Config;
    using Garsatia.Gui;
    using UnityEngine;
    [PlatformSpecificView(RunPlatform.All, typeof(TestGuildView), "TestGuildView")]
    [MediatorUguiAttribute]
    class TestGuildView : SubListView<TestGuildViewModel, MessageElementViewModel, MessageElement>
    {
        [SerializeField]
        private Text _creatorText;
        [SerializeField]
        private Text _passwordText;
        [SerializeField] 
        private Transform _contentTransform;

        [SerializeField]
        Button _button;

        [SerializeField]
        Text _buttonText;

        [SerializeField]
        Button _changeButton;
        public override Transform ContentTransform
        {
            get { return _contentTransform; }
        }

        public TestGuildView()
        {
        }
        public override ViewType ViewType
        {
            get { return ViewType.Dialog; }
        }
        public override void OnCreate()
        {
            base.OnCreate();

            

            // _button is used without a check, so it must be assigned in the editor. _changeButton
            // is optional.
            _button.onClick.AddListener(OnClick);

            if (_changeButton != null)
            {
                _changeButton.onClick.AddListener(OnChangeButtonClick);    
            }
        }

        private void OnClick()
        {
            ViewModel.SwitchSources();
        }

        private void OnChangeButtonClick()
        {
            GuildTestChange();
        }

        private void GuildTestChange()
        {
            ViewModel.TestChange();
        }

        

        protected override void PrepareBindings()
        {
            // The base call must stay first because it sets up the message list binding.
            base.PrepareBindings();
            Bind(() => ChatLabel, vm => vm.ChatLabel);
            Bind(() => Password, vm => vm.Password);
            Bind(() => Creator, vm => vm.Creator);
        }

        /// <summary>
        /// The bound properties below are binding targets that write directly into their Text
        /// components.
        /// </summary>
        private string ChatLabel
        {
            set
            {
                _buttonText.text = value;
            } 
            get
            {
                return _buttonText.text;
            }
        }

        string Password
        {
            get { return _passwordText.text; }
            set { _passwordText.text = value; }
        }

        string Creator
        {
            get { return _creatorText.text; }
            set
            {
                _creatorText.text = value;
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            _button.onClick.RemoveAllListeners();
        }
    }
}
