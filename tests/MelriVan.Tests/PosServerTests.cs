using System.Threading.Tasks;
using MelriVan.Models.Network;
using MelriVan.Models.Network.Contracts;
using MelriVan.Server;
using Xunit;

namespace MelriVan.Tests
{
    /// <summary>PosServer's own rules, for two waiters' sessions on 001's framing.</summary>
    public class PosServerTests
    {
        [Fact]
        public async Task Table_locked_by_another_session_is_refused_until_that_session_releases_it()
        {
            using var server = PosServer.Start(0);
            using var jana = await ClientSession.LogIn(server);
            using var druhy = await ClientSession.LogIn(server);

            Assert.Equal(ResponseStateEnum.OK, (await jana.Send(MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZahajit, "idstul=1")).State);
            var refused = await druhy.Send(MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZahajit, "idstul=1");
            Assert.Equal(ResponseStateEnum.ServerLogicError, refused.State);
            Assert.Contains("Stůl 1“ je otevřen na jiném zařízení", refused.AppException.GetAllMessages());

            Assert.Equal(ResponseStateEnum.OK, (await jana.Send(MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZrusit, "idstul=1")).State);
            Assert.Equal(ResponseStateEnum.OK, (await druhy.Send(MessageRequestTypeEnum.App_Pokladna_StulObjednavkaZahajit, "idstul=1")).State);
        }

        [Fact]
        public async Task Request_of_an_unknown_type_gets_an_error_answer()
        {
            using var server = PosServer.Start(0);
            using var session = await ClientSession.LogIn(server);

            var answer = await session.Send((MessageRequestTypeEnum)999, "idstul=1");

            Assert.Equal(ResponseStateEnum.ServerLogicError, answer.State);
            Assert.Equal("Server požadavek 999 nezná.", answer.AppException.GetAllMessages());
        }
    }
}
