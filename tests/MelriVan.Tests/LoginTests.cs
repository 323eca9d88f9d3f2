using Xunit;

namespace MelriVan.Tests
{
    /// <summary>Logging in (J1) against PosServer.</summary>
    public class LoginTests
    {
        [Fact]
        public void Pin_login_shows_the_open_tables()
        {
            using var waiter = new Waiter();

            var overview = waiter.LogInByPin();

            Assert.Contains("[Stůl 1]", overview);
        }
    }
}
