/*
 * Polls the server status endpoint as an async task. CreateServerPokeRequest must run first to
 * build the request. Start then loads it through the injected loader under the action name
 * "status". The task completes on success, and on failure it logs an error and cancels.
 */
using System;
using UnityEngine;
using DebugLogs;

public class ServerPokeTask : ContainerAsyncTask
{
    private Network.WebRequestBridge.AWebRequest _request;
    private readonly RequestLoader _loader;

    public ServerPokeTask(RequestLoader loader, IServiceContainer container)
    {
        _loader = loader;
        Container = container;
    }

    public override int Priority { get { return 0; } }
    public RequestLoader Loader { get { return _loader; } }

    /// <summary>
    /// Конструктор серверного запроса.
    /// Регситрирует запрос на сервер и прикрепляет список полей, адрес и имя команды.
    /// </summary>
    public void CreateServerPokeRequest(Action onDone, IServiceContainer container)
    {
        var config = Container.Use<IConfig>();
        // The r value is ticks followed by a random four-digit number. For example, ticks
        // 638000000000000000 and 4821 give r=6380000000000000004821, so repeated calls get
        // different URLs.
        var request = new ServerPokeRequest(config.SERVER_STATUS_API_URL + "?r=" + DateTime.Now.Ticks + UnityEngine.Random.Range(1000, 9999), Container);
        _request = request.ToWebRequest();
        D.Log(DbEntries.Loading, _request.ToString());
        // onDone is called synchronously, right after the request is built.
        onDone();
    }    

    public override void Start()
    {
        base.Start();
        _loader.OnComplete += Finish;
        _loader.OnError += OnError;
        _loader.Load(_request, "status");
    }

    public override void Stop()
    {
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
        // Logged before CallCancel, so the loader's error message and code are recorded.
        D.LogError(DbEntries.Common, string.Format("ServerPokeTask error: {0}({1})", _loader.ErrorMessage, _loader));
        CallCancel();
    }
}
