/*
 * Turns user input into outgoing XML messages and turns received server text into UI updates. Each
 * Send method drops empty fields, wraps the values in a data-manager object, serializes it and
 * hands the XML to the shared network client on Page.Instance. NetworkReceiveMsg gets one complete
 * XML document at a time from the network client. It chooses the message kind by its root-element
 * text, deserializes it and queues the UI change on the page's dispatcher, because socket
 * callbacks need not run on the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.IO;

using LogicData;

using SilverlightSocketClient;
using SilverlightSocketClient.UIEvent;

namespace LogicC
{
    public class LogicClient
    {
        private LogicUtil Util = new LogicUtil();

        public void NetworkReceiveMsg(string data)
        {
            StringReader reader = null;
            try
            {
                reader = new StringReader(data);

                // XmlSerializer names the root element after the class, so a chat document
                // contains "<ChatData". This test runs first, and text that matches neither kind
                // is ignored.
                if (data.Contains("<ChatData"))
                {
                    // If the XML fails to deserialize, the manager keeps its default empty
                    // ChatData, and the list shows "[] " with a null nick and a null message.
                    ChatDataManager chatDataManager = new ChatDataManager(data);
                    Page.Instance.Dispatcher.BeginInvoke(new ChatMsgHandler(UpdateChatMsgData), new object[] { chatDataManager.chatData });
                }
                else if (data.Contains("<LoginSuccessData"))
                {
                    LoginSuccessDataManager loginSuccessDataManager = new LoginSuccessDataManager(data);
                    Page.Instance.Dispatcher.BeginInvoke(Page.Instance.uiControl.accountUI.LoginSuccessAnimation);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }

        private delegate void ChatMsgHandler(ChatData chatData);
        private void UpdateChatMsgData(ChatData chatData)
        {
            Page.Instance.uiControl.accountUI.ChatListBoxAdd(chatData.ChatMsg, chatData.NickName, chatData.Type);
        }

        /// <summary>
        /// An empty id or password sends nothing, and a null one throws on Length. DataSend throws
        /// a SocketException if the socket is not connected.
        /// </summary>
        public void SendLoginMsg(string id, string pw)
        {
            if (id.Length == 0 || pw.Length == 0)
            {
                return;
            }

            LoginDataManager loginDataManager = new LoginDataManager(id, pw);
            Page.Instance.networkClient.DataSend(loginDataManager.GetXML());
        }

        public void SendChatMsg(string chatMsg, string nickName)
        {
            if (chatMsg.Length == 0)
            {
                return;
            }

            ChatDataManager chatDataManager = new ChatDataManager(chatMsg, nickName, ChatType.NormalChat);
            Page.Instance.networkClient.DataSend(chatDataManager.GetXML());
        }

        public void SendRegisterMsg(string id, string emailAddress)
        {
            if (id.Length == 0 || emailAddress.Length == 0)
            {
                return;
            }

            RegisterDataManager registerDataManager = new RegisterDataManager(id, emailAddress);
            Page.Instance.networkClient.DataSend(registerDataManager.GetXML());
        }

        public void SendActiveCodeMsg(string id, string activeCode)
        {
            if (id.Length == 0 || activeCode.Length == 0)
            {
                return;
            }

            ActiveCodeDataManager activeCodeDataManager = new ActiveCodeDataManager(id, activeCode);
            Page.Instance.networkClient.DataSend(activeCodeDataManager.GetXML());
        }
    }
}
