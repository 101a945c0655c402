/*
 * Exposes the invite-friends button for other code to wire up.
 */
using UnityEngine;

public class InviteAllState : MonoBehaviour
{
    [SerializeField]
	public UIButton InviteFriendsButton;
}
