/*
 * Extends Unity's UserProfile with a hybrid user id, a photo URL and the social network the
 * profile belongs to. Both constructors hand name, id, friend flag, state and image to the base;
 * the second copies them from a loaded friends profile. Neither constructor sets HybridId, so
 * callers assign it themselves.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

public class HybridUserProfile : UserProfile
{
  public Guilds.Models.UserId HybridId { get; set; }

  public string PhotoUrl { get; set; }

  public SocialNetwork SocialNetwork { get; set; }

  public HybridUserProfile(string name, string id, bool friend, UserState state, Texture2D image, SocialNetwork platformNetwork, string photoUrl)
    : base(name, id, friend, state, image)
  {
    this.SocialNetwork = platformNetwork;
    this.PhotoUrl = photoUrl;
  }

  public HybridUserProfile(LoadedFriendsProfile profile)
    : base(profile.userName, profile.id, profile.isFriend, profile.state, profile.image)
  {
    this.SocialNetwork = profile.SocialType;
    this.PhotoUrl = profile.PhotoUrl;
  }
}
