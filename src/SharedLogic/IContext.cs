

/*
 * The shared-logic context: set up with definitions and a group, it executes, tries and queries
 * named commands, handles server responses, resets storage and classifies command names as guild,
 * immediate, delayed or skippable.
 */
using Utils;

namespace SharedLogic
{
    public interface IContext
    {
        void init(string definitions, string group);

        void updateGroup(string group);
        object execute(string name, object @params, string hash);
        object query(string name, object args);
        object handle_server_response(object response);
        void resetStorage();

        object getDefinitions();
        bool isGuildCommand(string name);
        bool isImmediateCommand(string name);
        bool isDelayedCommand(string name);
        bool isSkippableCommand(string name);
        bool isSkippableService(string name);

        string getUseServiceCommandName(string serviceId);
        object tryExecute(string name, object @params, string hash);
        void createServerCommand(string guild_id, string name, object args);
    }
}
