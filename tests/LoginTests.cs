/*
 * Drives a Game with text commands and reads named values back to check logins and the loader
 * panel. Login is tested against a CSV sheet served by a local HttpListener and against an
 * unreadable file URL.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    public class LoginTests
    {
        [Fact]
        public void TheLoginPanelChecksALotAndAccessCodeAgainstTheSheet()
        {
            // Port 0 lets the OS choose a free port; the listener is stopped so HttpListener can
            // bind that port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/sheet";
            free.Stop();
            using var server = new HttpListener { Prefixes = { url + "/" } };
            server.Start();
            // Answers a single request: 200 only for the CSV export path and 404 otherwise, with a
            // duplicated 7,1234 row in the body.
            Task.Run(() =>
            {
                var context = server.GetContext();
                context.Response.StatusCode = context.Request.RawUrl == "/sheet/export?format=csv" ? 200 : 404;
                context.Response.Close(Encoding.UTF8.GetBytes("Lot,Access code\n7,1234\n8,5678\n7,1234\n"), false);
            });

            var game = new Game(url);
            game.Run("frames 1", "lot 7", "code 1234");
            Assert.Equal("True", game["login"]);

            game.Run("code 5678");
            Assert.Equal("False", game["login"]);
            game.Run("lot 9", "code 1234");
            Assert.Equal("False", game["login"]);
            // A lot command with no value must not match any row.
            game.Run("lot", "code 1234");
            Assert.Equal("False", game["login"]);
        }

        [Fact]
        public void ASheetThatCantBeReadLogsTheRequestsError()
        {
            var game = new Game("file:///no-such-sheet");
            // The text Run returns must name the export path that the failed request used.
            Assert.Contains("/no-such-sheet/export", game.Run("frames 1"));

            game.Run("lot 7", "code 1234");
            Assert.Equal("False", game["login"]);
        }

        [Fact]
        public void TheOneFloorPanelsLoaderShowsAndHides()
        {
            var game = new Game();
            game.Run("click OneFloorHouseButton", "click EnableLoaderButton");
            Assert.Equal("on", game["loader"]);

            game.Run("click DisableLoaderButton");
            Assert.Equal("off", game["loader"]);
        }
    }
}
