/*
 * Checks that MainImpl signs in through ServiceFacade: a wrong password leaves Exit set, and the
 * right one clears Exit and leaves the shared connection holding the given user, host and secure
 * flag.
 */
using Elvizo.IXNEDEX.Applications.ApplicationCommon;
using Elvizo.IXNEDEX.SAL;
using Xunit;

namespace Elvizo.IXNEDEX.Tests
{
    /// <summary>The start: MainImpl signs in through the managers of the Spring configuration.</summary>
    public class StartTests
    {
        [Fact]
        public void SignsInWithTheRightPasswordAndRefusesAWrongOne()
        {
            var refused = new MainImpl("admin", "wrong", "localhost", "8080", false, null, "en-US", null, null);
            Assert.True(refused.Exit);

            // The fifth argument is true here, which SecureConnection then reflects.
            var accepted = new MainImpl("admin", "ixnedex", "localhost", "8080", true, null, "en-US", null, null);
            Assert.False(accepted.Exit);
            Assert.Equal("admin", ServiceFacade.Instance.Connection.UserName);
            Assert.Equal("localhost", ServiceFacade.Instance.Connection.ConfigurationHost);
            Assert.True(ServiceFacade.Instance.Connection.SecureConnection);
        }
    }
}
