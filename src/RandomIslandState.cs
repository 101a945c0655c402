/*
 * Exposes the random island invite button for other code to wire.
 */
using UnityEngine;

public class RandomIslandState : MonoBehaviour
{
    [SerializeField]
	public UIButton InviteRandomIslandButton;
}
