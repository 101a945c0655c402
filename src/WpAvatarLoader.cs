/*
 * Reuses FacebookAvatarLoader's behaviour unchanged, adding no members of its own.
 */
using UnityEngine;

class WpAvatarLoader : FacebookAvatarLoader
{

}
