/*
 * Child UI view that shows one message. PrepareBindings ties the view-model's Text and
 * CreationTime to the two serialized Text fields through private properties. On creation, it tints
 * the element's Image a random colour.
 */
using System;
using Garsatia.Gui;
using Garsatia.Core.Config;
using UnityEngine;
using UnityEngine.UI;

namespace Guilds.Views
{
    [PlatformSpecificView(RunPlatform.All, typeof(MessageElement), "MessageElement")]
    [MediatorUguiAttribute()]
    class MessageElement : ViewBaseForViewModel<MessageElementViewModel>
    {
        public override ViewType ViewType { get { return global::ViewType.ChildComponent; } }
        
        [SerializeField] Text _text;
        [SerializeField] Text _creationTimeText;

        /// <summary>
        /// The base bindings are prepared first. Each Bind pairs a view property whose setter
        /// writes to a Text component with the matching view-model member.
        /// </summary>
        protected override void PrepareBindings()
        {
            base.PrepareBindings();
            
            Bind(() => CreationTime, vm => vm.CreationTime);
            Bind(() => Text, vm => vm.Text);
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Requires an Image on the same GameObject. Each channel is a random value from 0 to
            // 1, and alpha stays at 1.
            GetComponent<Image>().color = new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);
        }

        string Text
        {
            get { return _text.text; }
            set { _text.text = value; }
        }

        string CreationTime
        {
            get { return _creationTimeText.text; }
            set { _creationTimeText.text = value; }
        }

    }
}
