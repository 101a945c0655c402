/*
 * Holds the outcome of executing one named command (its params, short and long hash, resulting
 * changes and an optional error), plus error records for a service and a service command.
 * ErrorCode comes from Error and falls back to Ok when no error is set. IsOk and IsCritical
 * classify that code. Release passes Params and Changes to the factory's ReleaseObject.
 */
using Guilds.Models;
using Guilds.Models.Services;
using Guilds.Parsing;

namespace Core.Shared
{
    public class ExecuteResult
    {
        public string Name { get; set; }
        public AJSValue Params { get; set; }
        public string Hash { get; set; }
        public string LongHash { get; set; }
        public AJSValue Changes { get; set; }
        public Error Error { get; set; }
        /// <summary>
        /// Stored on its own; ErrorCode, IsOk and IsCritical never read it, so a value set here
        /// does not change whether the result counts as ok.
        /// </summary>
        public ErrorCode ExecutorErrorCode
        {
            get;
            set;
        }
        public ErrorCode ErrorCode
        {
            get
            {
                return Error != null ? Error.ErrorCode : ErrorCode.Ok;
            }
        }
        public bool IsOk
        { get { return ErrorCode.IsOk(); } }

        public bool IsCritical
        { get { return ErrorCode.IsCritical(); } }

        /// <summary>
        /// Null values are skipped. The properties are not cleared afterwards, so they still
        /// reference the released objects.
        /// </summary>
        public void Release(IFactory factory)
        {
            if (Params != null)
                factory.ReleaseObject(Params);
            if (Changes != null)
                factory.ReleaseObject(Changes);
        }
    }

    public class Error : INotifyingEntity
    {
        public int Line { get; set; }
        public int Column { get; set; }
        public string Message { get; set; }
        public ErrorCode ErrorCode { get; set; }

        public override string ToString()
        {
            return string.Format("{0} ErrorCode:{1}; column:{2} line:{3}", Message, ErrorCode, Column, Line);
        }
    }

    public class ServiceError : INotifyingEntity
    {
        public string ServiceId { get; set; }
        public ErrorCode ErrorCode { get; set; }
        public string Message { get; set; }
    }

    public class ServiceCommandError : INotifyingEntity
    {
        public string Name { get; set; }
        public SId<Guild> GuildId { get; set; }
        public AJSValue Params { get; set; }
    }
}
