/*
 * Stand-ins for the maker's unserved framework and identity types.
 */
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging.Models.Enums;
using GALREVAN.Identity.DB.Entities;

namespace GALREVAN.Framework.Business
{
    public record RequestUser(Guid ApplicationId, Guid UserId, string UserName);
}

namespace GALREVAN.Framework.Constants
{
    public static class Constants
    {
        public static class UserConstants
        {
            public static readonly Guid AnonymousUserId = Guid.Empty;
        }
    }
}

namespace GALREVAN.Framework.Logging.Models.Enums
{
    public enum ActionEvent
    {
        Login
    }
}

namespace GALREVAN.Framework.Logging
{
    public record TrackedEvent(Guid ApplicationId, RequestUser Requester, string Source, ActionEvent Action, string EntityName,
        string EntityId, string IpAddress, string UserAgent, string Device, string Message, DateTime? Time);

    public interface ILoggingService
    {
        Task TrackEventAsync(Guid applicationId, RequestUser requester, string source, ActionEvent action, string entityName,
            string entityId, string ipAddress, string userAgent, string device, string message, DateTime? time);

        Task TrackEventAsync(Guid applicationId, RequestUser requester, string source, ActionEvent action, string entityName,
            string entityId, string message)
        {
            return TrackEventAsync(applicationId, requester, source, action, entityName, entityId, null, null, null, message, null);
        }
    }

    public class LoggingService : List<TrackedEvent>, ILoggingService
    {
        public Task TrackEventAsync(Guid applicationId, RequestUser requester, string source, ActionEvent action, string entityName,
            string entityId, string ipAddress, string userAgent, string device, string message, DateTime? time)
        {
            Add(new(applicationId, requester, source, action, entityName, entityId, ipAddress, userAgent, device, message, time));
            Console.WriteLine(this[^1]);
            return Task.CompletedTask;
        }
    }
}

namespace GALREVAN.Identity.Common
{
    public static class RequestUserUtils
    {
        public static RequestUser CreateRequestUser(Guid applicationId, Guid userId, string userName)
        {
            return new(applicationId, userId, userName);
        }
    }
}

namespace GALREVAN.Identity.DB.Entities
{
    public record IdmUser(Guid Id, string UserName);
}

namespace GALREVAN.Identity.Authentication.Interceptors
{
    public interface IUserAfterSignInInterceptor
    {
        int Order { get; }
        Task Intercept(Guid applicationId, IdmUser user, bool isLoginFailed);
        Task Intercept(Guid applicationId, IdmUser user, string ipAddress, string userAgent, string device, bool isLoginFailed);
    }
}
