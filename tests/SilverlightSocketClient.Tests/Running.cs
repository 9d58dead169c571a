using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace SilverlightSocketClient.Tests
{
    // Once for the test run (Page is a singleton): the host with no server running, then with one that goes away,
    // then the chat server and the app in this process, as the host joins them.
    public sealed class Running : IDisposable
    {
        public readonly string WithoutServer;
        public readonly bool EndedWhenTheServerWent;
        private readonly Process server;
        private readonly List<string> lines = new List<string>();

        public Running()
        {
            using (var host = Start("SilverlightHost.dll"))
            using (new Timer(state => host.Kill(), null, 20000, Timeout.Infinite))
            {
                var alert = host.StandardOutput.ReadLine();
                host.StandardInput.Write("IDTextBox=ann\nPWTextBox=the password\nLoginButton\n");
                host.StandardInput.Close();
                WithoutServer = alert + "\n" + host.StandardOutput.ReadToEnd();
            }
            var listener = new TcpListener(IPAddress.Loopback, 4530); // a server that closes the connection at once
            listener.Start();
            using (var host = Start("SilverlightHost.dll"))
            {
                listener.AcceptSocket().Close();
                listener.Stop();
                EndedWhenTheServerWent = host.WaitForExit(2000);
                host.Kill();
            }
            server = Start("ChatServer.dll");
            server.OutputDataReceived += (sender, e) => { lock (lines) lines.Add(e.Data); };
            server.BeginOutputReadLine();
            Line(0);
            SilverlightHost.Program.Start();
            Line(1);
        }

        public int Count
        {
            get { lock (lines) return lines.Count; }
        }

        // The server's console line at that index, once it is there.
        public string Line(int index)
        {
            Assert.True(SpinWait.SpinUntil(() => Count > index, 10000), "the server printed no line " + index);
            lock (lines)
                return lines[index];
        }

        private static Process Start(string program) => Process.Start(new ProcessStartInfo("dotnet", program)
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        });

        public void Dispose() => server.Kill();
    }

    [CollectionDefinition("running")]
    public class RunningCollection : ICollectionFixture<Running>
    {
    }
}
