/*
 * Reports loading-stage benchmarks to a collector path keyed by LoadingVerticaKey instead of the
 * base key. IsMatchToType is not overridden, so every logged event reaches SendUserEvent. That
 * method drops everything except loading_evt events sent outside combat with at least three
 * params. It then sends a hashed device id, a platform layer, a build and first-session tag, and
 * the three caller values.
 */
using System;
using UnityEngine;

public class EvtLoadingSender : UserEventRequest
{
    private const int st2MaxLength = 32;

    public EvtLoadingSender(IServiceContainer container)
        :base(container)
    {
        var vKey = container.Use<IConfig>().LoadingVerticaKey;

        // Replaces the endpoint the base constructor built, so this sender posts under
        // LoadingVerticaKey rather than VerticaKey.
        EndPoint = string.Format("{0}collector/{1}/evt/", container.Use<IConfig>().AppURL, vKey);
    }

#region Loading Benchmark
    public enum LoadingEvent {
        _010_loading_begin,
        _020_unload_bundles,
        _030_manifest_loading,
        _031_manifest_parse,
        _0311_manifest_get_text_error,
        _0312_manifest_proxy_error,
        _0313_manifest_string_empty,
        _032_content_loading,
        _033_content_processing,
        _040_content_parse,
        _050_load_bundles,
        _060_initializing,
        _061_session_recieving,
        _062_transport_creating,
        _063_group_request,
        _064_init_request,
        _065_processing_init,
        _066_bad_state_processing,
        _067_client_world_creating,
        _068_game_helpers_init,
        _070_loading_done
    }
#endregion Loading Benchmark

    protected override void SendUserEvent(UserEventType evtType, string data, float? value = null, params string[] @params)
    {
        if ((evtType != UserEventType.loading_evt) || Locator.InCombat)
            return;

        // Params 0, 1 and 2 are read below as st3, n and v; any extra elements are ignored.
        if (@params.Length < 3)
            return;

        Parameters.Clear();

        // Unlike the other senders, no sid or level is sent, and s is a device-derived hash rather
        // than GetUserId.
        string userId = null;
        userId = _container.Use<IHardwareInfo>().Odin;
        // When the reported OS version is exactly 7, the Idfa replaces the Odin value.
        bool isIOS7 = _container.Use<IHardwareInfo>().OperatingSystemVersion == 7;
        if (isIOS7)
        {
            userId = _container.Use<IHardwareInfo>().Idfa;
        }
        // The id becomes the decimal form of the first 40 bits of its MD5, and a null or empty id
        // is sent as an empty s.
        userId = GetIdFromMD5Hash(userId);
        Parameters.Add("s", userId);

        string layer;

        // Build types with no match fall through to the final else. Web builds choose between two
        // layers depending on whether AppURL contains the given substring.
        if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.iOS)
            layer = "dragon_lands_ios";
        else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Amazon)
            layer = "dragon_lands_amazon";
        else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.iOSHD)
            layer = "dragon_lands_hd";
        else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Wp)
            layer = "dragon_lands_wp";
        else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Wp_INT)
            layer = "dragon_lands_wp_int";
        else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.iOS_INT)
            layer = "dragon_lands_int";
        else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.iOS_INT_HD)
            layer = "dragon_lands_int_hd";
        else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Android)
            layer = "dragon_lands_android";
        else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Android_INT)
            layer = "dragon_lands_android_int";
        else if (_container.Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Web) {
            if (_container.Use<IConfig>().AppURL.IndexOf("mimevel_int_prod") != -1) {
                layer = "dragons_world_web";
            } else {
                layer = "dragons_world_web_dev";
            }
        }
        else
            layer = "dragon_lands_ios_dev";
        Parameters.Add("st1", layer);

        var versionCode = _container.Use<IConfig>().BuildNumber + "." + (PlayerPreferences.IsFirstStartSession ? "first" : "not_first");
        // Caps st2 at 32 characters; "1.2.3.not_first" has 15 and is kept whole.
        versionCode = versionCode.Length > st2MaxLength ? versionCode.Substring(0, st2MaxLength) : versionCode;
        Parameters.Add("st2", versionCode);

        Parameters.Add("st3", @params[0]);
        Parameters.Add("n", @params[1]);
        Parameters.Add("v", @params[2]);

        SendRequest();
    }
}
