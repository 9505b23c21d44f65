/*
 * Adds the sign-in tracking interceptor under its interceptor interface with a scoped lifetime,
 * and returns the same collection so further registrations can chain.
 */
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.Identity.Authentication.Interceptors;

namespace GALREVAN.SignInMng.Integrations.LogServiceTracking
{
    public static class ServiceCollectionExtensions
    {
        public static IServiceCollection RegisterTrackUserSignIn(this IServiceCollection services)
        {
            services.AddScoped<IUserAfterSignInInterceptor, TrackUserAfterSignInInterceptor>();
            return services;
        }
    }
}
