/*
 * Only exposes a serialized button and label for other code to use.
 */
using UnityEngine;

public class MarketBalanceMediator : MonoBehaviour
{
    [SerializeField]
    public UIButton mButton;

    [SerializeField]
    public UILabel mLabel;
}
