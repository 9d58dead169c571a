/*
 * The tests drive the running app through Program.Input, which types into, clicks or presses Enter
 * in a control found by its x:Name and waits until the UI thread has handled it. They then check
 * the result in the app's controls or in the chat server's console lines, which the shared Running
 * fixture collects. Every test here uses that one Running instance, so they all act on the same
 * server and the same app, and a test that reads server lines counts from the lines already
 * printed.
 */
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SilverlightHost;
using Xunit;

namespace SilverlightSocketClient.Tests
{
    /// <summary>
    /// The collection hands each test the one Running fixture, built once before the first of them.
    /// </summary>
    [Collection("running")]
    public class JobTests
    {
        private readonly Running running;

        public JobTests(Running running)
        {
            this.running = running;
        }

        /// <summary>
        /// Looks the name up from RootVisual down through nested UserControls and Grids, as the
        /// host does for typed input.
        /// </summary>
        private static object Find(string name) => Program.Find(Application.Current.RootVisual, name);

        [Fact]
        public void StartShowsAccountUIAndConnects()
        {
            var page = Page.Instance;
            Assert.Same(page, Application.Current.RootVisual);
            Assert.Same(page.uiControl, Assert.Single(((Grid)page.FindName("LayoutRoot")).Children));
            Assert.Same(page.uiControl.accountUI, Assert.Single(((Grid)page.uiControl.FindName("LayoutRoot")).Children));
            Assert.StartsWith("connected", running.Line(1));
        }

        [Fact]
        public void ChatComesBackIntoTheListAndClearsTheBox()
        {
            var list = (ListBox)Find("ChatListBox");
            Program.Input("ChatNickTextBox=ann");
            Program.Input("ChatButton");
            Program.Input("ChatTextBox=hello");
            // A bare name on a TextBox presses Enter in it; Input returns only after the UI thread
            // has run the handler, so the box must already be empty on the next line.
            Program.Input("ChatTextBox");
            Assert.Equal("", ((TextBox)Find("ChatTextBox")).Text);
            Program.Input("ChatTextBox=again");
            Program.Input("ChatButton");
            var longLine = new string('€', 1200); // comes in over several reads, with characters split between them
            Program.Input("ChatTextBox=" + longLine);
            Program.Input("ChatButton");
            // The relayed chat comes back over the socket on its own time, so this waits up to ten
            // seconds for the third item.
            Assert.True(SpinWait.SpinUntil(() => list.Items.Count > 2, 10000));
            Assert.Equal(new[] { "[ann] hello", "[ann] again", "[ann] " + longLine }, list.Items.Cast<ListBoxItem>().Select(item => item.Content));
            var first = (ListBoxItem)list.Items[0];
            Assert.Equal(224, first.Width);
            Assert.Same(Application.Current.Resources["ListBoxItemStyle"], first.Style);
        }

        [Fact]
        public void RegisterActivateAndLogIn()
        {
            using var loggedIn = new ManualResetEventSlim();
            ((Storyboard)Find("LoginSuccess")).Completed += (sender, e) => loggedIn.Set();
            // Other tests leave lines in the server's output, so this test's lines are counted
            // from here.
            var seen = running.Count;
            Program.Input("EMailTextBox=bob@example.org");
            // With RegIDTextBox still empty, this first click must make the server print nothing,
            // or the next line would not be bob's mail; the same holds for the first
            // ActiveCodeButton and LoginButton clicks below.
            Program.Input("RegisterButton");
            Program.Input("RegIDTextBox=bob");
            Program.Input("RegisterButton");
            // Group 1 holds the activation code and group 2 the password that the mail line gives
            // for bob.
            var mail = Regex.Match(running.Line(seen++), "^mail to bob@example.org: ID bob, activation code (\\d+), password (\\w+)$");
            Assert.True(mail.Success);

            Program.Input("ActiveIDTextBox=bob");
            Program.Input("ActiveCodeButton");
            Program.Input("ActiveCodeTextBox=wrong");
            Program.Input("ActiveCodeButton");
            Assert.Equal("activation refused: bob", running.Line(seen++));
            Program.Input("ActiveCodeTextBox=" + mail.Groups[1].Value);
            Program.Input("ActiveCodeButton");
            Assert.Equal("activated: bob", running.Line(seen++));

            Program.Input("IDTextBox=bob");
            Program.Input("LoginButton");
            Program.Input("PWTextBox=" + mail.Groups[2].Value);
            Program.Input("LoginButton");
            Assert.Equal("logged in: bob, login 1", running.Line(seen++));
            // The LoginSuccess storyboard completes only after the server's reply has reached the
            // app and begun it.
            Assert.True(loggedIn.Wait(10000));
        }

        [Fact]
        public void WithoutServerTheStartAndAnActionAlertAndTheAppGoesOn()
        {
            // The first alert is the one read before any input, from the failed connect at start;
            // the second follows the login click with no connection.
            Assert.Equal("alert: ConnectionRefused\nalert: Transport endpoint is not connected\n", running.WithoutServer);
            // False means the host was still running two seconds after the server closed its
            // connection.
            Assert.False(running.EndedWhenTheServerWent);
        }
    }
}
