using CrossfireCore;
using Xunit;

namespace Crossfire.Tests
{
    public class MetaServerTests
    {
        // The game server that .ci/run starts announces itself to the stand-in (stubs/MetaServer).
        [Fact]
        public void ListHasTheGameServerFromTheStandIn()
        {
            var servers = MetaServer.LoadMetaServers(new[] { "http://127.0.0.1:13380/meta_client.php" });

            // Requires exactly one entry on port 13327 and returns it.
            var server = Assert.Single(servers, x => x.Port == 13327);
            Assert.Equal("127.0.0.1", server.HostName);
            Assert.Equal("Local test server", server.TextComment);
        }

        [Fact]
        public void UrlWhereNothingAnswersGivesNoServers()
        {
            Assert.Empty(MetaServer.LoadMetaServers(new[] { "http://127.0.0.1:1/meta_client.php" }));
        }
    }
}
