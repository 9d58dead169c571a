/*
 * Keeps one TCP connection to the server and moves UTF-8 text over it using SocketAsyncEventArgs.
 * After ClientStart connects, the same event args are switched to receiving into a 1024-byte
 * buffer and reused for each later receive. Received text is cut into XML documents at each
 * "<?xml" declaration. Each document that parses goes to LogicClient.NetworkReceiveMsg, and an
 * unfinished one waits in received. DataSend encodes a message and starts a send on its own event
 * args.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using System.Xml;
using System.Xml.Linq;

namespace NetworkC
{
    public class NetworkClient
    {
        private Socket socket = null;
        private DnsEndPoint endPoint = null;
        /// <summary>
        /// One decoder serves the whole stream, so a multi-byte UTF-8 character split across two
        /// receives is completed on the next call.
        /// </summary>
        private Decoder decoder = Encoding.UTF8.GetDecoder();
        private string received = "";

        private const int Receive = 1;
        private const int Send = 0;

        public void ClientStart()
        {
            endPoint = new DnsEndPoint("chatserver.example", 4530);
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            SocketAsyncEventArgs eve = new SocketAsyncEventArgs();
            eve.UserToken = socket;
            eve.RemoteEndPoint = endPoint;
            eve.Completed += new EventHandler<SocketAsyncEventArgs>(OnSocketConnectCompleted);
            // ConnectAsync returns false when it finished synchronously; Completed is then not
            // raised, so the handler is called directly. ReceiveAsync is guarded the same way.
            if (!socket.ConnectAsync(eve))
                OnSocketConnectCompleted(socket, eve);
        }

        private void OnSocketConnectCompleted(object sender, SocketAsyncEventArgs e)
        {
            if (e.SocketError == SocketError.Success)
            {
                byte[] buffer = new byte[1024];
                e.SetBuffer(buffer, 0, buffer.Length);
                e.Completed -= OnSocketConnectCompleted;
                e.Completed += OnSocketReceive;
                Socket socket = (Socket)e.UserToken;
                if (!socket.ReceiveAsync(e))
                    OnSocketReceive(socket, e);
            }
            else
            {
                SilverlightSocketClient.Page.Instance.Dispatcher.BeginInvoke(() =>
                    HtmlPage.Window.Alert(e.SocketError.ToString()));
            }
        }

        private void OnSend(object sender, SocketAsyncEventArgs e)
        {

        }

        /// <summary>
        /// Must follow ClientStart, which creates the socket. The returned string is the message
        /// decoded back from the buffer, and it is returned before the send completes.
        /// </summary>
        internal string DataSend(string message)
        {
            if (socket.Connected)
            {
                byte[] buffer = Encoding.UTF8.GetBytes(message);

                SocketAsyncEventArgs eve = new SocketAsyncEventArgs();
                eve.SetBuffer(buffer, 0, buffer.Length);
                eve.UserToken = socket;
                eve.RemoteEndPoint = endPoint;
                eve.Completed += new EventHandler<SocketAsyncEventArgs>(OnSend);
                socket.SendAsync(eve);
                return Encoding.UTF8.GetString(eve.Buffer, eve.Offset, eve.Count);
            }
            else
            {
                throw new SocketException((int)SocketError.NotConnected);
            }
        }

        private void OnSocketReceive(object sender, SocketAsyncEventArgs e)
        {
            try
            {
                char[] chars = new char[Encoding.UTF8.GetMaxCharCount(e.BytesTransferred)];
                // Example: held text "<?xml …?><A>" plus the new text "</A><?xml …?><B" splits
                // into two pieces. The first, re-prefixed with "<?xml", parses and is dispatched;
                // the second fails to parse and becomes the new received.
                string[] messages = (received + new string(chars, 0, decoder.GetChars(e.Buffer, e.Offset, e.BytesTransferred, chars, 0))).Split(new[] { "<?xml" }, StringSplitOptions.RemoveEmptyEntries);
                received = "";
                foreach (string message in messages)
                {
                    try
                    {
                        XDocument.Parse("<?xml" + message);
                        SilverlightSocketClient.Page.Instance.logicClient.NetworkReceiveMsg("<?xml" + message);
                    }
                    catch (XmlException)
                    {
                        // Not come in whole yet: it waits for the rest.
                        received = "<?xml" + message;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Socket socket = (Socket)e.UserToken;
                // A receive of zero bytes means the peer closed the connection, so receiving stops
                // there. Otherwise the same args are re-armed.
                if (e.BytesTransferred > 0 && !socket.ReceiveAsync(e))
                    OnSocketReceive(sender, e);
            }
        }
    }
}
