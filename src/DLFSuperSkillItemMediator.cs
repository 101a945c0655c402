/*
 * Skill button variant with an extra label for the super skill's price.
 */
using UnityEngine;

public class DLFSuperSkillItemMediator : DLFSkillItemMediator
{
    public UILabel skillPrice;
}
