
/*
 * The host environment that shared logic calls: named info lookup, a settable double time, service
 * use and creation, logging, commit and rollback, event tracking and server commands.
 */
namespace SharedLogic
{
    public interface IEnvironment
    {
        object getInfo(string name);
        double getTime();
        void setTime(double time);
        void useService(string service_id, object args);
        void createService(string service_id, object args);
        void log(string message);
        void commit();
        void rollback();
        void trackEvent(string st1, string st2, string st3, string name, int value, object level, object data);
        /// <summary>
        /// Takes name before guild_id, the reverse of IContext.createServerCommand.
        /// </summary>
        void createServerCommand(string name, string guild_id, object args);
    }
}
