/*
 * Outcome of one ad request: the ad's definition, the SDK's show result, and any reason the
 * service refused the request or gave up.
 */
using Assets.Scripts.GameData.Definitions.CommonDefinition;
using UnityEngine.Advertisements;


namespace UnityAds
{
    public struct AdShowResult
    {
        public UnityAdDefinition AdDefinition;
        public ShowResult UnityShowResult;
        public CantShowReason CantShowReason;

        /// <summary>
        /// A skipped ad with no CantShowReason does not count as failed.
        /// </summary>
        public bool IsFailed { get { return (CantShowReason != CantShowReason.None) || (UnityShowResult == ShowResult.Failed); } }

        public override string ToString()
        {
            return "[" + AdDefinition + "] UnityShowResult" + UnityShowResult + " CantShowReason" + CantShowReason;
        }
    }
}
