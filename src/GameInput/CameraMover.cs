/*
 * Abstract base for camera controllers that receive batches of input events. Once the container is
 * set, it enables every filter and resolves the input detection service. OnGetInput rejects input
 * while disabled or empty and otherwise hands it to the subclass's ProcessInput. Setting Enable
 * always resets subclass state through OnReset, and Unity's Update is forwarded to OnUpdate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Tools;

using Random = System.Random;

namespace GameInput
{
	public abstract class CameraMover : ServiceBaseMonoBehaviour, IViewService, ICameraMover
	{
		protected IInputDetection InputDetection;

		public abstract string Type { get; }

		public InputFilter Filters { get; set; }

		public override void OnContainerSet()
		{
			base.OnContainerSet();
			Filters = InputFilter.All;
			InputDetection = this.Use<IInputDetection>();
		}

		public virtual bool Enable
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
				Reset();
			}
		}

		public void Reset()
		{
			OnReset();
		}

		[System.Flags]
		public enum InputFilter
		{
			Nothing = 0,
			Move = 1 << 0,
			Zoom = 1 << 1,
			Rotate = 1 << 2,
			Tilt = 1 << 3,
			Tap = 1 << 4,
			DoubleTap = 1 << 5,
			All = ~0
		}

		public bool OnGetInput(IEnumerable<InputEvent> _events)
		{
			// The enable check comes first, so a null batch while disabled returns false instead
			// of throwing.
			if(!Enable) return false;

			if (_events == null)
			{
				throw new System.ArgumentNullException();
			}

			if(_events.CountIs(0))
			{
				return false;
			}		
			return ProcessInput(_events);
		}

		protected abstract bool ProcessInput(IEnumerable<InputEvent> input);

		public bool InputFilterContaince(InputFilter mask)
		{
			// True only when every bit of mask is set: with Filters set to Move|Zoom, mask Move
			// returns true and Move|Tap returns false; mask Nothing always returns true.
			return (Filters & mask) == mask;
		}
				
		void Update()
		{
			OnUpdate();
		}

		protected abstract void OnReset();

		public abstract void Zoom(float value);
		public abstract void Rotate(float value);
		public abstract void Tilt(float value);

		protected virtual void HeadTracking()
		{
			Container.Use<IHeadTrackingService>().CameraMoverHeadTracking(this);
		}

		protected virtual void OnUpdate()
		{
		}

		protected virtual void OnAwake()
		{
		}
	}
}
