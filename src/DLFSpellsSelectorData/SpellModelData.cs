using UnityEngine;

namespace DLFSpellsSelectorData
{
    ///<summary>
    ///     Data class that carries information about skill which will be used in
    /// battle. This is universal model that should be used in any list of spells
    /// which you wann allow player to select from
    /// </summary>
    ///<lastReview>
    ///     05.09.2014 
    ///</lastReview>
    public class SpellModelData
    {
        /// <summary>
        /// Definition wrapped as given; may be null.
        /// </summary>
        private readonly DLFSkillDefiition mDef;

        #region Public API
        /// <summary>
        ///     Creates delegator object for such data
        /// </summary>
        public SpellModelData(DLFSkillDefiition _skill)
        {
            mDef = _skill;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Read-only access to the wrapped skill definition; the wrapper never replaces it after
        /// construction.
        /// </summary>
        public DLFSkillDefiition mSkillDef
        {
            get
            {
                return mDef;
            }
        }
        #endregion
    }
}
