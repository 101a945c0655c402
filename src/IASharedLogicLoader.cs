/*
 * Loads shared logic and then serves contexts per group, the environment and definitions.
 * LogicLoaded hands the loader to listeners, and separate uninit calls release the contexts and
 * the definitions.
 */
using System;

public interface IASharedLogicLoader
{
    event Action<ASharedLogicLoader> LogicLoaded;

    void Load();

    ISharedContext GetContext(string group);

    void UninitContext();

    ISharedEnvironment GetEnvironment();

    Definitions GetDefinitions();

    void UninitDefinitions();
}
