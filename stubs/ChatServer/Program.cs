// Stand-in for the chat server, which can't be had here. It listens on 127.0.0.1:4530 and speaks the client's protocol:
// each message is one XmlSerializer document of a LogicData class, UTF-8. Chat is relayed to every client; the mail
// that registering sends (the activation code and the password) is written to the console.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using LogicData;

namespace ChatServer
{
    public static class Program
    {
        private class Account
        {
            public string ActiveCode, Password;
            public bool Active;
            public int LoginCount;
        }

        private static readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private static readonly List<Socket> clients = new List<Socket>();

        public static void Main()
        {
            var listener = new TcpListener(IPAddress.Loopback, 4530);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:4530");
            while (true)
            {
                var client = listener.AcceptSocket();
                Console.WriteLine("connected: " + client.RemoteEndPoint);
                lock (clients)
                    clients.Add(client);
                new Thread(() => Serve(client)).Start();
            }
        }

        private static void Serve(Socket client)
        {
            var buffer = new byte[4096];
            var chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];
            var decoder = Encoding.UTF8.GetDecoder();
            var received = "";
            int read;
            try
            {
                while ((read = client.Receive(buffer)) > 0)
                {
                    var messages = (received + new string(chars, 0, decoder.GetChars(buffer, 0, read, chars, 0))).Split("<?xml", StringSplitOptions.RemoveEmptyEntries);
                    received = "";
                    foreach (var message in messages)
                        try
                        {
                            Handle(client, "<?xml" + message);
                        }
                        catch (XmlException)
                        {
                            received = "<?xml" + message; // not come in whole yet: it waits for the rest
                        }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("dropped " + client.RemoteEndPoint + ": " + e.Message);
            }
            lock (clients)
                clients.Remove(client);
        }

        private static void Handle(Socket client, string xml)
        {
            lock (accounts)
            {
                Account account;
                switch (XElement.Parse(xml).Name.LocalName)
                {
                    case nameof(ChatData):
                        var chat = new ChatDataManager(xml).chatData;
                        Console.WriteLine("chat: [" + chat.NickName + "] " + chat.ChatMsg);
                        var relayed = Encoding.UTF8.GetBytes(xml);
                        lock (clients)
                            foreach (var each in clients)
                                each.Send(relayed);
                        break;
                    case nameof(RegisterData):
                        var register = new RegisterDataManager(xml).RegisterData;
                        if (accounts.ContainsKey(register.ID))
                        {
                            Console.WriteLine("register refused: ID " + register.ID + " is taken");
                            break;
                        }
                        account = new Account { ActiveCode = Random.Shared.Next(100000, 1000000).ToString(), Password = Guid.NewGuid().ToString("N").Substring(0, 8) };
                        accounts[register.ID] = account;
                        Console.WriteLine("mail to " + register.EMailAddress + ": ID " + register.ID + ", activation code " + account.ActiveCode + ", password " + account.Password);
                        break;
                    case nameof(ActiveCodeData):
                        var activeCode = new ActiveCodeDataManager(xml).ActiveCodeData;
                        var activated = accounts.TryGetValue(activeCode.ID, out account) && account.ActiveCode == activeCode.ActiveCode;
                        if (activated)
                            account.Active = true;
                        Console.WriteLine((activated ? "activated: " : "activation refused: ") + activeCode.ID);
                        break;
                    case nameof(LoginData):
                        var login = new LoginDataManager(xml).loginData;
                        if (accounts.TryGetValue(login.ID, out account) && account.Active && account.Password == login.Password)
                        {
                            account.LoginCount++;
                            Console.WriteLine("logged in: " + login.ID + ", login " + account.LoginCount);
                            client.Send(Encoding.UTF8.GetBytes(new LoginSuccessDataManager(login.ID, account.LoginCount).GetXML()));
                        }
                        else
                            Console.WriteLine("login refused: " + login.ID);
                        break;
                }
            }
        }
    }
}
