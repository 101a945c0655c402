using UnityEngine;

/// <summary>
/// A background drawn with several sprites (a scroll's body and its ends) that change colour
/// together: setting spriteName sets it on each part.
/// </summary>
public class ColorableScrollElementMediator : MonoBehaviour
{
	[SerializeField]
	private UISprite[] mParts;

	private string mSpriteName;

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			mSpriteName = value;
			if (mParts != null && mParts.Length > 0)
			{
				foreach (var part in mParts)
				{
					if (part != null)
					{
						part.spriteName = value;
					}
				}
			}
			else
			{
				var sprite = GetComponent<UISprite>();
				if (sprite != null)
				{
					sprite.spriteName = value;
				}
			}
		}
	}
}
