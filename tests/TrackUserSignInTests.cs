/*
 * Each job as the sign-in host runs it, read back from the stand-in log.
 */
using GALREVAN.Framework.Logging;
using GALREVAN.Identity.Authentication.Interceptors;
using GALREVAN.Identity.DB.Entities;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GALREVAN.SignInMng.Integrations.LogServiceTracking.Tests
{
    public class TrackUserSignInTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own user id.
        /// </summary>
        private readonly IdmUser _user = new(Guid.NewGuid(), "ana");

        /// <summary>
        /// Runs one interceptor call against a fresh log and container, then checks that exactly
        /// one event was tracked for this user, with its EntityId being the user id as text, and
        /// returns that event.
        /// </summary>
        private async Task<TrackedEvent> SignIn(Func<IUserAfterSignInInterceptor, Task> intercept)
        {
            var log = new LoggingService();
            // The log is registered as this very instance so the test can read back what was
            // tracked.
            using var scope = new ServiceCollection().AddSingleton<ILoggingService>(log).RegisterTrackUserSignIn().BuildServiceProvider().CreateScope();
            await intercept(scope.ServiceProvider.GetRequiredService<IUserAfterSignInInterceptor>());
            var e = Assert.Single(log);
            Assert.Equal(_user.Id.ToString(), e.EntityId);
            return e;
        }

        [Fact]
        public void RegistersScopedOnSameCollection()
        {
            var services = new ServiceCollection();
            Assert.Same(services, services.RegisterTrackUserSignIn());
            var d = Assert.Single(services);
            // Registration adds exactly one scoped entry for the concrete interceptor type and
            // returns the same collection for chaining.
            Assert.Equal((typeof(TrackUserAfterSignInInterceptor), ServiceLifetime.Scoped), (d.ImplementationType, d.Lifetime));
        }

        [Fact]
        public async Task SuccessRecordsClientDetailsAndUtcTime()
        {
            var e = await SignIn(i => i.Intercept(Guid.Empty, _user, "10.0.0.5", "curl/8", "pc", false));
            var blank = await SignIn(i => i.Intercept(Guid.Empty, _user, false));
            Assert.Equal(("10.0.0.5", "curl/8", "pc", "LoginSuccess[ana]"), (e.IpAddress, e.UserAgent, e.Device, e.Message));
            // Record equality with only Time copied over shows that the shorter overload stores
            // empty strings, not null, for the three client details, and matches in every other
            // field.
            Assert.Equal(e with { IpAddress = "", UserAgent = "", Device = "", Time = blank.Time }, blank);
            Assert.Equal(DateTimeKind.Utc, e.Time?.Kind);
        }

        [Fact]
        public async Task FailureRecordsOnlyFixedReason()
        {
            var e = await SignIn(i => i.Intercept(Guid.Empty, _user, true));
            // A failure keeps a fixed password reason in the message and leaves the client details
            // and Time null.
            Assert.Equal((null, null, null, "LoginFailed-IncorrectPassword[ana]", null), (e.IpAddress, e.UserAgent, e.Device, e.Message, e.Time));
        }
    }
}
