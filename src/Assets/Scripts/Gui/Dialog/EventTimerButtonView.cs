/*
 * A timer button for an event. Its title moves with the remaining-time text and its background
 * comes from the view model. An optional dependent object stays hidden while the button shows, and
 * a click opens the news dialog.
 */
using System;
using System.Linq;
using Garsatia.Core.Config;
using Garsatia.Gui;
using UnityEngine;

namespace Assets.Scripts.Gui.Dialog
{
	[PlatformSpecificView(RunPlatform.All, typeof (EventTimerButtonView), "EventTimerButton")]
	internal class EventTimerButtonView : TimerButtonMediatorBase<EventTimerButtonViewModel>
	{
		private GameObject _dependentElenemt;
		private string _titleMoving;

		/// <summary>
		/// Shows the dependent object only while this button is hidden, and leaves it alone when
		/// none was set.
		/// </summary>
		protected override bool IsVisible
		{
			set
			{
				base.IsVisible = value;
				if (_dependentElenemt != null)
				{
					_dependentElenemt.SetActive(!value);
				}
			}
		}

		protected string TitleMoving
		{
			get { return _titleMoving; }
			// Bound to TimeLeft: with no time text the title sits at y 12, otherwise it moves up
			// to y 26.
			set
			{
				_titleMoving = value;
				if (String.IsNullOrEmpty(value))
				{
					_titleLabel.gameObject.transform.localPosition= new Vector3(50, 12);
				}
				else
				{
					_titleLabel.gameObject.transform.localPosition = new Vector3(50, 26);
				}
			}
		}

		public void SetDependentGameObject(GameObject gameObject)
		{
			_dependentElenemt = gameObject;
		}
		protected override void PrepareBindings()
		{
			base.PrepareBindings();
			Bind(()=>TitleMoving,vm=>vm.TimeLeft);
			Bind(()=>Title,vm=>vm.Title);
			Bind(()=>BackgroundSpriteName,vm=>vm.BackgroundSpriteName);
		}

		public override void OnClick()
		{
			var vm = ViewModel.CreateNewsVm();
			Use<IGuiManager>().CreateView<DialogNewsMediator>(null, null,vm);

		}
	}
}
