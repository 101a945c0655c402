/*
 * Abstract base whose subclasses define Execute against a given quest hint action.
 */
using UnityEngine;


using Garsatia;
using Garsatia.Core;
using Garsatia.Gui;

namespace Assets.Scripts.Gui.Elements
{
	public abstract class EventItem
	{
		public abstract void Execute(IQuestHintAction questHintAction);
	}
}
