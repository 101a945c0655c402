/*
 * Turns reward files left in the app's persistent data folder into reward service calls, and
 * queues a dialog showing received rewards. GetReward reads each file named reward_*, takes
 * referrer, reward and sig from its key/value content, and passes them to MakeRequest. MakeRequest
 * starts an AdReward service call and deletes the file once that call completes.
 * EnqueueRewardWindow works on its own: it queues a quest-complete dialog set up with reward data
 * it is given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HTTP;

namespace Assets.Scripts.Common
{
    public class AdRewardMobile : ServiceBase, IAdReward
    {
        private AJSValue _resources;
        private AJSValue _items;

        public AdRewardMobile()
            : base(null)
        {
        }

        public void GetReward()
        {
            var rewardFiles = Directory.GetFiles(UnityEngine.Application.persistentDataPath, "reward_*");
            if (!rewardFiles.Any())
            {
                return;
            }

            DebugLogs.D.Log("AdReward", "AdReward - rewardFiles: " + string.Join(", ", rewardFiles));

            foreach (var rewardFile in rewardFiles)
            {
                var parameters = new Dictionary<string, string>();
                try
                {
                    var fileContent = File.ReadAllText(rewardFile);
                    DebugLogs.D.Log("AdReward", "file content: " + fileContent);

                    var kv = URL.KeyValue(fileContent);
                    // Missing keys fall back to defaults (referrer becomes "unspecified", reward
                    // and sig become empty strings), so all three parameters are always sent.
                    var referrer = kv.ContainsKey("referrer") ? kv["referrer"] : "unspecified";
                    var reward = kv.ContainsKey("reward") ? kv["reward"] : string.Empty;
                    var sig = kv.ContainsKey("sig") ? kv["sig"] : string.Empty;

                    parameters.Add("referrer", referrer);
                    parameters.Add("reward", reward);
                    parameters.Add("sig", sig);
                }
                catch (Exception e)
                {
                    // A file that can't be read or parsed is deleted so later GetReward calls
                    // won't see it again. The exception is then rethrown, which ends the loop and
                    // leaves any later files for the next call.
                    DebugLogs.D.LogException("Services", e);
                    File.Delete(rewardFile);
                    throw;
                }

                MakeRequest(parameters, rewardFile);
            }
        }

        private void MakeRequest(Dictionary<string, string> parameters, string rewardFile)
        {
            var serviceCall = Use<IServiceExecutor>().Execute(CustomService.AdReward, parameters);
            // onComplete is declared before it is assigned so the lambda can refer to itself and
            // unsubscribe on its first run.
            Action<ATask> onComplete = null;
            onComplete = task =>
                    {
                        serviceCall.OnComplete -= onComplete;

                        // The file is deleted on completion whether or not the response reports an
                        // error.
                        File.Delete(rewardFile);

                        var data = serviceCall.Data;
                        // Only an object response carrying error_code counts as an error; any
                        // other response is logged as a success.
                        var hasError = data.IsObject && data.HasProperty("error_code");
                        if (hasError)
                        {
                            string message = data.HasProperty("message") ? data["message"].AsString : string.Empty;
                            DebugLogs.D.LogWarning("AdReward", "AdReward Response error_code: " + data["error_code"].AsString + ". message: " + message);
                        }
                        else
                        {
                            DebugLogs.D.Log("AdReward", "AdReward request completed sucessful");
                        }
                    };

            serviceCall.OnComplete += onComplete;
        }

        public void EnqueueRewardWindow(Rewards.RecievedRewardsData recievedRewardsData)
        {
            // prevent empty window
            if (recievedRewardsData == null || recievedRewardsData.Rewards.Count <= 0)
            {
                return;
            }

            GuiManager.I.ShowDialog<DialogQuestCompleteMediator>(null, null, ShowMethod.Queued,
            (dialog) =>
                {
                    dialog.InitAdRewardReciever(recievedRewardsData);
                });
        }
    }
}
