/*
 * Reads every file named reward_* in the app's persistent data folder and parses it as key-value
 * text into referrer, reward and sig parameters. It sends each set as an "ad_reward" call through
 * the service executor. Each file is deleted only when its call completes, so a file whose call
 * never finishes may be sent again by a later CheckRewards. Separately, EnqueueRewardWindow keeps
 * protected copies of the given resources and items and queues a quest-complete dialog that shows
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Common
{
    public class AdRewardHelper : ServiceBase, IAdReward, IContainerOwner
    {
        private AJSValue _resources;
        private AJSValue _items;

        public AdRewardHelper() : base((IServiceContainer)null)
        {
        }

        public void CheckRewards()
        {
            var rewardFiles = Directory.GetFiles(Application.persistentDataPath, "reward_*", System.IO.SearchOption.TopDirectoryOnly);
            if (!rewardFiles.Any())
                return;

            DebugLogs.D.Log("AdReward - rewardFiles: " + string.Join(", ", rewardFiles));
            foreach (var rewardFile in rewardFiles)
            {
                var parameters = new Dictionary<string, string>();
                // On a read or parse failure the file is deleted before rethrowing, so that file
                // is not retried. The rethrow ends the loop, and any files not yet processed are
                // left for a later call.
                try
                {
                    var sr = File.ReadAllText(rewardFile);
                    DebugLogs.D.Log("file content: " + sr);
                    var params2 = HTTP.URL.KeyValue(sr);

                    // Missing keys still produce all three parameters: referrer becomes
                    // "unspecified", and reward and sig become empty.
                    var referrer = params2.ContainsKey("referrer") ? params2["referrer"] : "unspecified";
                    var reward = params2.ContainsKey("reward") ? params2["reward"] : string.Empty;
                    var sig = params2.ContainsKey("sig") ? params2["sig"] : string.Empty;

                    parameters.Add("referrer", referrer);
                    parameters.Add("reward", reward);
                    parameters.Add("sig", sig);
                }
                catch (Exception ex)
                {
                    DebugLogs.D.LogException("Services", ex);
                    File.Delete(rewardFile);
                    throw;
                }

                this.MakeRequest(parameters, rewardFile);
            }
        }

        private void MakeRequest(Dictionary<string, string> parameters, string rewardFile)
        {
            var serviceCall = Use<IServiceExecutor>().Execute("ad_reward", parameters);
            // The handler is declared as null first so the lambda can refer to itself and
            // unsubscribe on its first run.
            Action<ATask> onComplete = null;
            onComplete = task =>
            {
                serviceCall.OnComplete -= onComplete;
                File.Delete(rewardFile);
                var response = serviceCall.Data;

                // A response counts as failed only if it is an object with error_code; anything
                // else is logged as success.
                bool hasError = response.IsObject && response.HasProperty("error_code");
                if (hasError)
                {
                    var message = response.HasProperty("message") ? response["message"].AsString : string.Empty;
                    DebugLogs.D.LogWarning("AdReward Response error_code: " + response["error_code"].AsString + ". message: " + message);
                    return;
                }

                DebugLogs.D.Log("AdReward request completed sucessful");
            };

            serviceCall.OnComplete += onComplete;
        }

        public void EnqueueRewardWindow(AJSValue resources, AJSValue items)
        {
            // The fields are overwritten even when the empty check below returns early.
            _resources = Helper.Copy(resources);
            _items = Helper.Copy(items);

            Config.Instance.Factory.ProtectObject(_resources);
            Config.Instance.Factory.ProtectObject(_items);
            if ((items == null || items.IsNull || items.GetPropertyNames().Count == 0) &&
                (resources == null || resources.IsNull || resources.GetPropertyNames().Count == 0))
            {
                return;
            }

            // The lambda reads the fields when it runs, so a later EnqueueRewardWindow call could
            // replace what this dialog receives.
            GuiManager.I.Dialog.ShowDialog<DialogQuestCompleteMediator>(null, ShowMethod.Queued,
                dialog => dialog.InitAdRewardReciever(_resources, _items));
        }
    }
}
