/*
 * UITokenItem switches one token between its active and disabled sprite. UITokentsCounter builds
 * maxViewTokens of these once and reuses them on every Init. It shows a plus sprite when there are
 * more tokens than slots, and sizes the parent widget to the rows in use.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITokenItem : MonoBehaviour
{
	private const string ACTIVE_TOKEN_NAME = "00ActiveTokenView";
	private const string DISABLE_TOKEN_NAME = "01DisableTokenView";

	[SerializeField]
	private UISprite spriteActiveToken = null;

	[SerializeField]
	private UISprite spriteDisableToken = null;

	public int Height
	{
		get { return spriteActiveToken.height; }
	}

	public void Init(bool activeToken)
	{
		NGUITools.SetActive(spriteActiveToken.gameObject, activeToken);
		NGUITools.SetActive(spriteDisableToken.gameObject, !activeToken);

		// The object's name follows its state.
		name = activeToken ? ACTIVE_TOKEN_NAME : DISABLE_TOKEN_NAME;
	}
}

public class UITokentsCounter : MonoBehaviour
{
	[SerializeField]
	private int maxViewTokens;

	[SerializeField]
	private UITokenItem prefabUITokenElement;

	[SerializeField]
	private GameObject prefabUITokenPlus;

	[SerializeField]
	private int normalWidgetHeight;

	[SerializeField]
	private UIWidget widgetParent;

	[SerializeField]
	private UIGrid grid;

	private List<UITokenItem> uiTokens;
	private GameObject spritePlus;

	public void Init(int activeTokens, int allTokens)
	{
		if (uiTokens == null)
		{
			uiTokens = new List<UITokenItem>();

			for (var i = 0; i < maxViewTokens; i++)
			{
				var item = Instantiate(prefabUITokenElement);
				item.transform.parent = transform;
				item.transform.localScale = Vector3.one;
				uiTokens.Add(item);
			}
		}

		if (spritePlus == null)
		{
			spritePlus = NGUITools.AddChild(gameObject, prefabUITokenPlus);
		}

		// Example with maxViewTokens 5, allTokens 8 and activeTokens 3: slots 0 to 3 are shown,
		// with 0 to 2 active; the last slot is hidden and the plus sprite is shown.
		if (allTokens > maxViewTokens)
		{
			NGUITools.SetActive(spritePlus, true);
			for (var i = 0; i < uiTokens.Count; ++i)
			{
				var item = uiTokens[i];
				var isActiveItem = allTokens > i;
				if (i == uiTokens.Count - 1)
				{
					NGUITools.SetActive(item.gameObject, false);
				}
				else
				{
					var activeItem = activeTokens > i;
					item.Init(activeItem);
					NGUITools.SetActive(item.gameObject, isActiveItem);
				}
			}
		}
		else
		{
			NGUITools.SetActive(spritePlus, false);
			for (var i = 0; i < uiTokens.Count; ++i)
			{
				var isActive = allTokens > i;
				var item = uiTokens[i];
				var activeItem = activeTokens > i;
				item.Init(activeItem);
				NGUITools.SetActive(item.gameObject, isActive);
			}
		}

		// Clears any deferred request and lays the grid out now, before the height is set.
		grid.repositionNow = false;
		grid.Reposition();
		widgetParent.height = GetSize(allTokens);
	}

	public int GetSize(int tokensCount)
	{
		// Integer division counts the extra rows. With maxViewTokens 10, maxPerLine 5 and 7
		// tokens, (7 - 1) / 5 adds 1 row of token height; 0 tokens give -1 / 5 = 0, so the normal
		// height.
		return normalWidgetHeight + (Mathf.Clamp(tokensCount, 0, maxViewTokens) - 1) / grid.maxPerLine * prefabUITokenElement.Height;
	}
}
