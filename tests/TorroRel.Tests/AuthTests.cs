/*
 * Runs the auth service against the stub server shared by the class fixture, covering password
 * sign-in, browser sign-in, token renewal and version reading. Each test signs in for itself and
 * uses the token it gets. The failure cases pin how answers map to Status: bad credentials give
 * Unauthorized, an unknown refresh token gives Fail with a hidden body, and an unreachable host
 * gives Fail with an exception prefix.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TorroRel.Models;
using TorroRel.Models.Enums;
using Xunit;

namespace TorroRel.Tests
{
    public class AuthTests : IClassFixture<StubServerFixture>
    {
        private readonly StubServerFixture _server;

        public AuthTests(StubServerFixture server) => _server = server;

        [Fact]
        public async Task GetToken_signs_in_with_the_password_and_refuses_a_wrong_one()
        {
            var signed = await _server.Auth.GetToken(StubServerFixture.User, StubServerFixture.Password, _server.Domain);
            Assert.Equal(Status.Success, signed.Status);
            Assert.False(string.IsNullOrEmpty(signed.Value.AccessToken));
            Assert.False(string.IsNullOrEmpty(signed.Value.RefreshToken));
            Assert.Equal("Bearer", signed.Value.TokenType);

            // The stub server answers a wrong password with 401, which the service reports as
            // Unauthorized rather than Fail.
            var refused = await _server.Auth.GetToken(StubServerFixture.User, "wrong", _server.Domain);
            Assert.Equal(Status.Unauthorized, refused.Status);
        }

        [Fact]
        public async Task get_sso_token_signs_in_through_the_browser()
        {
            var root = AppContext.BaseDirectory;
            // Walks up from the build output folder to the folder holding TorroRel.slnx, where the
            // stubs folder lives.
            while (!File.Exists(Path.Combine(root, "TorroRel.slnx")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            var browser = Path.Combine(root, "stubs", "browser");
            // Prepending puts stubs/browser ahead of every other PATH entry, so a program looked
            // up by name is found there first; the change holds for the whole test process.
            Environment.SetEnvironmentVariable("PATH", browser + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

            // The 30-second limit cancels the sign-in, so a sign-in that never completes fails the
            // test instead of blocking it.
            using (var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
            {
                var signed = await _server.Auth.get_sso_token(_server.Domain, cancel.Token);
                Assert.Equal(Status.Success, signed.Status);

                // Using the new token on a protected call shows that the server accepts it, not
                // just that a token came back.
                var workspaces = await _server.Workspaces.GetWorkspacesAsync(
                    new PrepareRequestData { Domain = _server.Domain, Token = signed.Value.AccessToken });
                Assert.Equal(Status.Success, workspaces.Status);
            }
        }

        [Fact]
        public async Task GetFreshToken_renews_the_pair_and_hides_the_body_of_a_refusal()
        {
            var signed = await _server.Auth.GetToken(StubServerFixture.User, StubServerFixture.Password, _server.Domain);
            // The stub server consumes the used refresh token and issues a new pair, so the access
            // token must differ and still be accepted by GetVersion.
            var fresh = await _server.Auth.GetFreshToken(signed.Value.RefreshToken, _server.Domain);
            Assert.Equal(Status.Success, fresh.Status);
            Assert.NotEqual(signed.Value.AccessToken, fresh.Value.AccessToken);
            var version = await _server.Auth.GetVersion(new PrepareRequestData { Domain = _server.Domain, Token = fresh.Value.AccessToken });
            Assert.Equal(Status.Success, version.Status);

            // A refresh token the server never issued is answered with 400, which the service
            // reports as Fail with an error that begins "HTTP 400 body hidden".
            var refused = await _server.Auth.GetFreshToken("never-issued", _server.Domain);
            Assert.Equal(Status.Fail, refused.Status);
            Assert.StartsWith("HTTP 400 body hidden", refused.Error);
        }

        [Fact]
        public async Task GetVersion_reads_the_services_versions_and_reports_a_connection_error()
        {
            var signed = await _server.Auth.GetToken(StubServerFixture.User, StubServerFixture.Password, _server.Domain);
            var version = await _server.Auth.GetVersion(new PrepareRequestData { Domain = _server.Domain, Token = signed.Value.AccessToken });
            Assert.Equal(Status.Success, version.Status);
            Assert.Equal("3.4.2", version.Value.FormulaEngine.Version);
            Assert.Equal("433", version.Value.DashboardViewer.Build);
            Assert.Equal("2026-11-02", version.Value.DataManagementService.BuildDate);

            // FreePort gives a port with nothing listening on it, so the connection fails and the
            // service turns the exception into Fail with an error beginning "[Exception]:".
            var closed = new PrepareRequestData { Domain = "http://localhost:" + StubServerFixture.FreePort(), Token = "x" };
            var unreachable = await _server.Auth.GetVersion(closed);
            Assert.Equal(Status.Fail, unreachable.Status);
            Assert.StartsWith("[Exception]:", unreachable.Error);
        }
    }
}
