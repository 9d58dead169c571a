/*
 * Checks the LogicData managers in two ways. Writing a manager's data with GetXML and reading that
 * XML back through the string constructor gives the same field values. GetData, given XML of
 * another message kind or a document cut off mid-element, hands back the data the manager already
 * holds instead of throwing or replacing it.
 */
using LogicData;
using Xunit;

namespace SilverlightSocketClient.Tests
{
    public class LogicDataTests
    {
        [Fact]
        public void EachManagerReadsBackWhatItWrites()
        {
            var chat = new ChatDataManager(new ChatDataManager("hello", "ann", ChatType.SystemChat).GetXML()).chatData;
            Assert.Equal(("hello", "ann", ChatType.SystemChat), (chat.ChatMsg, chat.NickName, chat.Type));
            var login = new LoginDataManager(new LoginDataManager("ann", "secret").GetXML()).loginData;
            Assert.Equal(("ann", "secret"), (login.ID, login.Password));
            var register = new RegisterDataManager(new RegisterDataManager("bob", "bob@example.org").GetXML()).RegisterData;
            Assert.Equal(("bob", "bob@example.org"), (register.ID, register.EMailAddress));
            var activeCode = new ActiveCodeDataManager(new ActiveCodeDataManager("bob", "123456").GetXML()).ActiveCodeData;
            Assert.Equal(("bob", "123456"), (activeCode.ID, activeCode.ActiveCode));
            // The second argument, a login count, is written too, but only the ID is compared
            // after the round trip.
            Assert.Equal("bob", new LoginSuccessDataManager(new LoginSuccessDataManager("bob", 1).GetXML()).LoginSuccessData.ID);
        }

        [Fact]
        public void XmlOfAnotherKindOrBrokenLeavesTheCurrentData()
        {
            var chatXml = new ChatDataManager("hello", "ann", ChatType.NormalChat).GetXML();
            // Ends inside an open element, so it is not well-formed XML even for LoginDataManager,
            // whose element it starts with.
            const string broken = "<LoginData><ID>";
            var chat = new ChatDataManager("hello", "ann", ChatType.NormalChat);
            // Assert.Same checks identity: GetData must return the very object the manager already
            // holds, not a copy or a new empty one.
            Assert.Same(chat.chatData, chat.GetData(new LoginDataManager("ann", "secret").GetXML()));
            Assert.Same(chat.chatData, chat.GetData(broken));
            var login = new LoginDataManager("ann", "secret");
            Assert.Same(login.loginData, login.GetData(chatXml));
            Assert.Same(login.loginData, login.GetData(broken));
            var register = new RegisterDataManager("bob", "bob@example.org");
            Assert.Same(register.RegisterData, register.GetData(chatXml));
            Assert.Same(register.RegisterData, register.GetData(broken));
            var activeCode = new ActiveCodeDataManager("bob", "123456");
            Assert.Same(activeCode.ActiveCodeData, activeCode.GetData(chatXml));
            Assert.Same(activeCode.ActiveCodeData, activeCode.GetData(broken));
            var loginSuccess = new LoginSuccessDataManager("bob", 1);
            Assert.Same(loginSuccess.LoginSuccessData, loginSuccess.GetData(chatXml));
            Assert.Same(loginSuccess.LoginSuccessData, loginSuccess.GetData(broken));
        }
    }
}
