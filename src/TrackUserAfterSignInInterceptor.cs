/*
 * Records one login audit event per sign-in attempt through the injected logging service. The
 * short overload forwards to the full overload with empty client details. The full overload picks
 * an event shape from the failure flag. A success event carries the client address, agent, device
 * and a UTC timestamp. A failure event carries only the user id and a fixed reason message.
 */
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Constants;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Models.Enums;
using GALREVAN.Identity.Authentication.Interceptors;
using GALREVAN.Identity.Common;
using GALREVAN.Identity.DB.Entities;


namespace GALREVAN.SignInMng.Integrations.LogServiceTracking
{
    public class TrackUserAfterSignInInterceptor : IUserAfterSignInInterceptor
    {
        private readonly ILoggingService _loggingService;
        public int Order { get; } = 99;

        public TrackUserAfterSignInInterceptor(ILoggingService loggingService)
        {
            _loggingService = loggingService;
        }

        public virtual async Task Intercept(Guid applicationId, IdmUser user, bool isLoginFailed)
        {
            // Empty strings, not null, are passed, so a success event from this overload records
            // blank address, agent and device values.
            await Intercept(applicationId, user, string.Empty, string.Empty, string.Empty, isLoginFailed);
        }

        /// <summary>
        /// The user must be non-null, since both branches read its Id and UserName.
        /// </summary>
        public virtual async Task Intercept(Guid applicationId, IdmUser user, string ipAddress, string userAgent, string device, bool isLoginFailed)
        {
            // A new anonymous requester is built on every call and is used for both outcomes.
            var requestUser = RequestUserUtils.CreateRequestUser(applicationId, Framework.Constants.Constants.UserConstants.AnonymousUserId, "AnonymousUser");
            if (!isLoginFailed)
            {
                await _loggingService.TrackEventAsync(
                    applicationId,
                    requestUser,
                    "ISignInManager",
                    ActionEvent.Login,
                    nameof(IdmUser),
                    user.Id.ToString(),
                    ipAddress,
                    userAgent,
                    device,
                    $"LoginSuccess[{user.UserName}]",
                    DateTime.UtcNow);
            }
            else
            {
                // This branch always reports an incorrect password, whatever the actual cause, and
                // passes no client details or timestamp.
                await _loggingService.TrackEventAsync(
                    applicationId,
                    requestUser,
                    "ISignInManager",
                    ActionEvent.Login,
                    nameof(IdmUser),
                    user.Id.ToString(),
                    $"LoginFailed-IncorrectPassword[{user.UserName}]");
            }
           
        }
    }
}
