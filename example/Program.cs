/*
 * Sign-in host: <user name> <ok|failed> [ip address] [user agent] [device]
 */
using GALREVAN.Framework.Logging;
using GALREVAN.Identity.Authentication.Interceptors;
using GALREVAN.Identity.DB.Entities;
using GALREVAN.SignInMng.Integrations.LogServiceTracking;
using Microsoft.Extensions.DependencyInjection;

// Builds one DI scope holding the logging service and the sign-in tracking registration, then runs
// every after-sign-in interceptor in ascending Order for a user named by the first argument.
using var scope = new ServiceCollection().AddSingleton<ILoggingService, LoggingService>().RegisterTrackUserSignIn().BuildServiceProvider().CreateScope();
var applicationId = Guid.NewGuid();
var user = new IdmUser(Guid.NewGuid(), args[0]);
// Anything other than exactly "ok", such as "OK", counts as a failed sign-in.
var failed = args[1] != "ok";
foreach (var interceptor in scope.ServiceProvider.GetServices<IUserAfterSignInInterceptor>().OrderBy(i => i.Order))
{
    // With three or four arguments the shorter overload runs, so the given details are dropped.
    await (args.Length < 5
        ? interceptor.Intercept(applicationId, user, failed)
        : interceptor.Intercept(applicationId, user, args[2], args[3], args[4], failed));
}
