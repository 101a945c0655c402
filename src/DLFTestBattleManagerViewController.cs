/*
 * Overrides Awake with an empty body, so the base controller's Awake setup does not run.
 */
using UnityEngine;

public class DLFTestBattleManagerViewController : DLFBattleManagerViewController
{
    protected override void Awake()
    {
    }
}
