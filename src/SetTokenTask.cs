/*
 * Sends the device's push token and hardware identifiers to the configured token route as a signed
 * JSON game request. CreateSetTokenRequest must be called before Start, which loads the request
 * under the action name "set_token". The task completes when the loader succeeds and is cancelled
 * when it fails.
 */
using System;
using System.Collections.Generic;

public class SetTokenTask : AAsyncTask
{
    public const string TOKEN = "token";
    public const string ODIN = "odin";
    public const string IDFA = "idfa";
    public const string OS_VERSION = "os";
    public const string EMAIL = "email";

    private Network.WebRequestBridge.AWebRequest _request;
    private JSONLoader _loader;
    
    public SetTokenTask(JSONLoader loader)
    {
        _loader = loader;
    }

    /// <summary>
    /// Конструктор серверного запроса.
    /// Регситрирует запрос на сервер и прикрепляет список полей, адрес и имя команды.
    /// </summary>
    public void CreateSetTokenRequest(IServiceContainer container)
    {
        // These four values become request parameters, and JsonGameRequest then adds the identity
        // fields and the signature alongside them.
        var getVariables = new Dictionary<string, string>();
        getVariables.Add(TOKEN, PlayerPreferences.PushNotificationsToken);
        getVariables.Add(ODIN, container.Use<IHardwareInfo>().Odin);
        getVariables.Add(IDFA, container.Use<IHardwareInfo>().Idfa);
        getVariables.Add(OS_VERSION, container.Use<IHardwareInfo>().OperatingSystemExtendedVersion);

        var config = container.Use<IConfig>();
        var request = new JsonGameRequest(config.GetRouteURL(config.TokenRoute), getVariables, container);
        _request = request.ToWebRequest();
    }

    public override int Priority { get { return 0; } }

    public override void Start()
    {
        base.Start();
        _loader.OnComplete += Finish;
        _loader.OnError += OnError;
        _loader.Load(_request, "set_token");
    }

    public override void Stop()
    {
        // Close itself fires neither loader event, so the handlers are removed here rather than in
        // Finish or OnError.
        _loader.Close();
        UnInit();
    }

    private void UnInit()
    {
        try
        {
            _loader.OnComplete -= Finish;
            _loader.OnError -= OnError;
        }
        catch (Exception)
        {
        }
    }

    void Finish(RequestLoader loader)
    {
        UnInit();
        CallComplete();
    }

    void OnError(RequestLoader loader)
    {
        UnInit();
        CallCancel();
    }
}
