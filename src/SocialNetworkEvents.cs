/*
 * Builds social publish definitions from parsed definition values. ActivityStory reads an action
 * type and an object type under a fixed type id. StreamPost reads text fields, a reward flag, a
 * picture path template and an optional attached story, whose reason maps to a post-type string.
 * GetPictureCdn fills the template with PictureParam, inserts a resource version before the file
 * extension and prefixes the CDN address.
 */
using Guilds.Models;
using System;

public class ActivityStory : PublishDefinition
{
  public string ActionType { get; private set; }

  public string ObjectType { get; private set; }

  public string Id { get; private set; }

  public ActivityStory(string id, AJSValue def, IDefGenerator generator)
    : base("ActiveStoryTypeId", def, generator)
  {
    ActionType = def["action_type"].AsString;
    ObjectType = def["object_type"].AsString;
    Id = id;
  }
}

public class StreamPost : PublishDefinition
{
  private readonly AJSValue mDef;
  /// <summary>
  /// Null when the definition has no story property; PostType then returns an empty string.
  /// </summary>
  public readonly StreamPost.AttachedStory Story;
  private readonly string mPicture;
  /// <summary>
  /// Substituted into the picture template by GetPictureCdn, so set it before calling that.
  /// </summary>
  public string PictureParam;
  public string DescriptionParam;

  public string Description { get; private set; }

  public string Caption { get; private set; }

  public string LinkText { get; private set; }

  public string PostType
  {
    get
    {
      return this.Story == null ? string.Empty : StreamPost.AttachedStory.ReasonToPostType(this.Story.Reason);
    }
  }

  public bool HasReward { get; private set; }

  public StreamPost(string typeId, AJSValue def, IDefGenerator generator)
    : base(typeId, def, generator)
  {
    this.mDef = def;
    this.mPicture = this.mDef["picture_int"].AsString;
    this.Description = this.mDef["description"].AsString;
    this.Caption = this.mDef["caption"].AsString;
    this.LinkText = this.mDef["link_text"].AsString;
    // Only the presence of rewards is checked; their content is not read here.
    this.HasReward = this.mDef.HasProperty("rewards");
    if (!this.mDef.HasProperty("story"))
      return;
    this.Story = new StreamPost.AttachedStory(this.mDef.GetProperty("story"));
  }

  public string GetPictureCdn()
  {
    // string.Format fills the {0} placeholder in the template, and a null PictureParam formats as
    // empty.
    string picturePath = string.Format(this.mPicture, this.PictureParam);
    int resVersion = Locator.ResLoader.GetResVersion(picturePath);
    if (resVersion == -1)
      resVersion = 1;
    // The regex matches a dot plus three word characters at the end, and ${0} puts that match
    // back, so icons/a.png at version 3 becomes icons/a.3.png; other extension lengths stay
    // unversioned.
    return this._defGenerator.CdnURL + System.Text.RegularExpressions.Regex.Replace(picturePath, "\\.\\w{3}$", "." + resVersion.ToString() + "${0}");
  }

  public class AttachedStory
  {
    public readonly StreamReason Reason;
    public readonly string ActionId;
    public readonly bool Explicit;

    public AttachedStory(AJSValue def)
    {
      // Upper-casing lets lowercase reason names match enum members, but an unknown name makes
      // Enum.Parse throw.
      this.Reason = (StreamReason) Enum.Parse(typeof (StreamReason), def.GetProperty("reason").AsString.ToUpper());
      this.ActionId = def.GetProperty("action_id").AsString;
      this.Explicit = def.GetProperty("explicit").AsBool;
    }

    public static string ReasonToPostType(StreamReason reason)
    {
      switch (reason)
      {
        case StreamReason.SEND_GIFT:
          return "gift";
        case StreamReason.GET_DRAGON:
        case StreamReason.UPGRADE_DRAGON:
          return "dragon";
        case StreamReason.COMPLETE_DRAGON_QUEST:
        case StreamReason.COMPLETE_QUEST:
          return "quest";
        case StreamReason.UP_LEVEL:
          return "level";
        case StreamReason.COMPLETE_TOURNAMENT:
          return "tournament";
        case StreamReason.LEARN_SKILL:
          return "skill";
        case StreamReason.SEND_WISH:
          return "request_gift";
        default:
          return "other";
      }
    }

    /// <summary>
    /// Returns the same strings ReasonToPostType uses, with wish matching SEND_WISH; a null input
    /// falls to other.
    /// </summary>
    public static string StoryObjectTypeToPostType(string storyObjectType)
    {
      switch (storyObjectType)
      {
        case "wish":
          return "request_gift";
        case "dragon":
        case "gift":
          return storyObjectType;
        default:
          return "other";
      }
    }
  }
}
