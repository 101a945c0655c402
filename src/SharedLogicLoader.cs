/*
 * Builds and caches, in static fields, the JavaScript-backed shared logic objects: an environment,
 * a context created from the serverContext script, and the definitions read from that context. The
 * caches outlive any single loader instance. Each object records the serverContext resource
 * version it was built against, and is discarded and rebuilt when a positive recorded version no
 * longer matches. GetContext builds the environment as a side effect, and GetDefinitions reads
 * from the cached context. GetContext must therefore run before GetDefinitions.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using DebugLogs;

public class SharedLogicLoader : ASharedLogicLoader, IASharedLogicLoader, IResettable
{
    #region Fields

    private const string CONTEXT_SCRIPT_PATH = "JS/serverContext.js";
    /// <summary>
    /// Also the resource name that CONTEXT_SCRIPT_PATH resolves to, so version checks track the
    /// same asset that is loaded.
    /// </summary>
    private const string SERVER_CONTEXT_RESOURCE = "serverContext";

    private const string CONTEXT_LOG_CATEGORY = @"SharedLogic";

    private static Context _context;
    // need for progress loading resourceSystem
    public static Definitions _definitions;
    private static EnvironmentWrapper _environment;

    #endregion

    /// <summary>
    /// Raises the loaded notification at once; the heavy objects are built lazily on first use.
    /// </summary>
    public override void Load()
    {
        CallLoaded();
    }

    #region Functions

    /// <summary>
    /// Looks the asset up by file name with no folder or extension ("JS/serverContext.js" becomes
    /// "serverContext"). Returns an empty string when the asset is absent, and unloads the asset
    /// after its text is read.
    /// </summary>
    private string GetScriptAsset(string scriptName)
    {
        string resourceName = Path.GetFileNameWithoutExtension(scriptName);
        TextAsset scriptTextAsset = Use<IResourceStorage>().Get<TextAsset>(resourceName);
        if (scriptTextAsset == null)
        {
            return string.Empty;
        }

        string txtAsset = null;
        try
        {
            // On some platforms, calling TextAsset.text will give us the wrong version of the text (it won't respect the encoding marker - e.g., UTF8), so we pass the byte array on those platforms.
            txtAsset = scriptTextAsset.text;
        }
        catch (Exception)
        {
            var data = Encoding.UTF8.GetBytes(scriptTextAsset.text);
            using (var strm = new MemoryStream(data))
            using (var rdr = new StreamReader(strm))
            {
                txtAsset = rdr.ReadToEnd();
            }
        }

        Use<IResourceStorage>().Unload(resourceName);
        return txtAsset;
    }

    /// <summary>
    /// -1 means not yet built. A recorded version of 0 or below never triggers a rebuild in the
    /// checks below.
    /// </summary>
    private static int _contextVersion = -1;
    private static int _definitionsVersion = -1;
    private static int _environmentVersion = -1;

    public override ISharedContext GetContext(string group)
    {
        // The cache is invalidated only when an object exists, its recorded version is positive
        // and that version differs from the current one. The environment and definitions are
        // checked separately, in their own getters.
        if (_context != null
            && _contextVersion > 0
            && _contextVersion != Use<IResourceStorage>().GetResourceVersion(SERVER_CONTEXT_RESOURCE))
        {
            // shared logic was updated. reload definitions.
            D.Log(CONTEXT_LOG_CATEGORY, "uninit context. shared logic was updated.");
            _context.Uninit();
            _context = null;
        }

        if (_context != null)
        {
            return _context;
        }

        // Prepends an empty exports object for the script to fill. If the asset is missing, only
        // this prefix is evaluated.
        var scriptTextFormat = "var exports = {};\n"
                                + GetScriptAsset(CONTEXT_SCRIPT_PATH);

        GC.Collect();
        var envArgument = (EnvironmentWrapper)GetEnvironment();

        var factory = Use<IConfig>().Factory;

        // Evaluates the script and calls createContext with the environment's script object and
        // the group name.
        AJSValue contextObject =
            factory.CreateValue(scriptTextFormat, "createContext", envArgument._scriptObject, factory.CreateValue(group));

        _context = new Context(contextObject, Container);
        _contextVersion = Use<IResourceStorage>().GetResourceVersion(SERVER_CONTEXT_RESOURCE);
        D.Log(CONTEXT_LOG_CATEGORY, "context version:" + _contextVersion);
        GC.Collect();
        return _context;
    }

    public override void UninitContext()
    {
        if (_context != null)
        {
            // shared logic was updated. reload definitions.
            D.Log(CONTEXT_LOG_CATEGORY, "uninit context. shared logic was updated.");
            _context.Uninit();
            _context = null;
        }
    }

    public override ISharedEnvironment GetEnvironment()
    {
        if (_environment != null
            && _environmentVersion > 0
            && _environmentVersion != Use<IResourceStorage>().GetResourceVersion(SERVER_CONTEXT_RESOURCE))
        {
            //shared logic was updated. reload definitions.
            D.Log(CONTEXT_LOG_CATEGORY, "uninit environment. shared logic was updated.");
            _environment.Uninit();
            _environment = null;
        }

        if (_environment != null)
        {
            return _environment;
        }

        #region Load environment utility script

        // Unlike the context script, this is loaded straight from Resources rather than through
        // IResourceStorage. Its absence is an error instead of yielding an empty script.
        var errorTextAsset = Resources.Load("JScripts/environment") as TextAsset;
        if (errorTextAsset == null)
        {
            throw new Exception("have no JSValueUtil file in resources");
        }

        var errorScriptTextFormat = errorTextAsset.text;

        #endregion

        IConfig config = Container.Use<IConfig>();

        AJSValue scriptLogBuildId = config.Factory.CreateValue(config.BuildId);
        AJSValue scriptLogClientType = config.Factory.CreateValue(config.ClientType);

        // Evaluates the environment script and calls createEnvironment with the build id and
        // client type.
        AJSValue envObject =
            config.Factory.CreateValue(errorScriptTextFormat, "createEnvironment", scriptLogBuildId, scriptLogClientType);

        _environment = new EnvironmentWrapper(envObject, Container);
        // Tied to the serverContext version even though it comes from a different asset, so a
        // serverContext update also rebuilds the environment.
        _environmentVersion = Use<IResourceStorage>().GetResourceVersion(SERVER_CONTEXT_RESOURCE);
        D.Log(CONTEXT_LOG_CATEGORY, "environment version:" + _environmentVersion);
        Resources.UnloadAsset(errorTextAsset);
        GC.Collect();
        return _environment;
    }

    public override Definitions GetDefinitions()
    {
        if (_definitions != null
            && _definitionsVersion > 0
            && _definitionsVersion != Use<IResourceStorage>().GetResourceVersion(SERVER_CONTEXT_RESOURCE))
        {
            // shared logic was updated. reload definitions.
            D.Log(CONTEXT_LOG_CATEGORY, "uninit definitions. shared logic was updated.");
            _definitions.Uninit();
            _definitions = null;
        }

        if (_definitions != null)
        {
            return _definitions;
        }

        // Throws if no context has been built yet.
        AJSValue definitionsObject = _context._scriptObject.Invoke(@"getDefinitions");

        _definitions = new Definitions(definitionsObject, Container);
        _definitionsVersion = Use<IResourceStorage>().GetResourceVersion(SERVER_CONTEXT_RESOURCE);
        D.Log(CONTEXT_LOG_CATEGORY, "definition version:" + _definitionsVersion);
        GC.Collect();
        return _definitions;
    }

    public override void UninitDefinitions()
    {
        if (_definitions != null)
        {
            // shared logic was updated. reload definitions.
            D.Log(CONTEXT_LOG_CATEGORY, "uninit definitions. shared logic was updated.");
            _definitions.Uninit();
            _definitions = null;
        }
    }

    #endregion

    /// <summary>
    /// Drops only the context; the cached environment and definitions stay in place.
    /// </summary>
    public void Reset()
    {
        UninitContext();
    }

    /// <summary>
    /// The explicit interface event forwards subscriptions to the inherited LogicLoaded event.
    /// </summary>
    event Action<ASharedLogicLoader> IASharedLogicLoader.LogicLoaded
    {
        add { LogicLoaded += value; }
        remove { LogicLoaded -= value; }
    }
}
