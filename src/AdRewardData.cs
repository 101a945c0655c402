/*
 * Holds an ad reward and its signature. Data builds a new dictionary with keys "reward" and "sig"
 * on every access.
 */
using System.Collections.Generic;

public class AdRewardData
{
    public string Reward;
    public string Sig;

    public Dictionary<string,string> Data
    {
        get
        {
            return new Dictionary<string, string>
                {
                    {"reward", Reward},
                    {"sig", Sig},
                };
        }
    }
}
