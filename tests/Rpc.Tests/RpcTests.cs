using Google.Protobuf;
using QuadaVia.SecondChance.Rpc;
using Xunit;

namespace Rpc.Tests
{
    public class RpcTests
    {
        private static T Trip<T>(T message, MessageParser<T> parser) where T : IMessage<T>
        {
            return parser.ParseFrom(message.ToByteArray());
        }

        [Fact]
        public void RepliesComeBackEqualAfterBytes()
        {
            var token = new AuthToken { Token = "t", TokenExpiresAt = "2030-01-01", RefreshToken = "r", RefreshTokenExpiresAt = "2031-01-01" };
            var settings = new Settings
            {
                BadInfoLink = new Settings.Types.Component { Text = "Why?", Url = "https://info.example", Visible = true },
                AttachmentPromptText = new Settings.Types.Component { Text = "Open it?" },
                ShowPromptOptions = Settings.Types.ShowPromptOption.ObserveOnly,
                ClientProxy = new Settings.Types.ClientProxy { Url = "http://proxy", Port = "8080" },
                UnwrapRewriters = true
            };
            var check = new CheckReply { EndpointID = 300, Message = "ok", Settings = settings, SettingsEtag = "e1", AuthToken = token };
            var disposition = new DispositionReply
            {
                UrlInfo = new DispositionReply.Types.URLInfo { Scheme = "https", Host = "bad.example", Path = "/x", Sha256 = "ab" },
                AdminDisposition = Disposition.DispKnownGood,
                Kb4Disposition = Disposition.DispPhishing,
                Settings = settings,
                Url = "https://bad.example/x"
            };
            var register = new RegisterReply { EndpointID = 42, AuthToken = token };

            var checkBack = Trip(check, CheckReply.Parser);
            Assert.Equal(check, checkBack);
            Assert.Equal("2031-01-01", checkBack.AuthToken.RefreshTokenExpiresAt);
            Assert.Equal("8080", checkBack.Settings.ClientProxy.Port);
            Assert.Equal(disposition, Trip(disposition, DispositionReply.Parser));
            Assert.Equal("bad.example", Trip(disposition, DispositionReply.Parser).UrlInfo.Host);
            Assert.Equal(register, Trip(register, RegisterReply.Parser));
        }

        [Fact]
        public void PostActionRequestToStringNamesItsFields()
        {
            var request = new PostActionRequest
            {
                Url = "https://bad.example/x",
                ShownUrl = "bad.example",
                Kb4Disposition = Disposition.DispPhishing,
                ActionTaken = PostActionRequest.Types.ActionTaken.BlockUser,
                User = new User { Guid = "g1", LoginName = "DOM\\ann", DisplayName = "Ann" },
                ObserverMode = true
            };

            string text = request.ToString();

            Assert.Contains("\"url\": \"https://bad.example/x\"", text);
            Assert.Contains("\"shownUrl\": \"bad.example\"", text);
            Assert.Contains("\"kb4Disposition\": \"DISP_PHISHING\"", text);
            Assert.Contains("\"actionTaken\": \"BLOCK_USER\"", text);
            Assert.Contains("\"user\": { \"guid\": \"g1\", \"loginName\": \"DOM\\\\ann\", \"displayName\": \"Ann\" }", text);
            Assert.Contains("\"observerMode\": true", text);
        }
    }
}
