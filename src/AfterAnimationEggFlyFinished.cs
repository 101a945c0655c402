/*
 * Event type that carries no data; only its type identifies it.
 */
using Assets.Scripts.Events;

public class AfterAnimationEggFlyFinished : IEvent
{
}
