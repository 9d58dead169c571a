/*
 * Handles the account and chat panel. Its button and key handlers read the text boxes and call the
 * matching LogicClient send method. LogicClient calls ChatListBoxAdd and LoginSuccessAnimation
 * through the dispatcher when messages arrive.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using System.Windows.Input;

using LogicData;

namespace SilverlightSocketClient.UIEvent
{
    public partial class AccountUI : UserControl
    {
        public AccountUI()
        {
            InitializeComponent();
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            Page.Instance.logicClient.SendLoginMsg(IDTextBox.Text, PWTextBox.Text);
        }

        private void btnChat_Click(object sender, RoutedEventArgs e)
        {
            Page.Instance.logicClient.SendChatMsg(ChatTextBox.Text, ChatNickTextBox.Text);
            // Cleared even when SendChatMsg skipped an empty message.
            ChatTextBox.Text = "";
        }

        private void ChatBox_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Enter)
            {
                // Passes null as the event args, which btnChat_Click never reads.
                btnChat_Click(sender, null);
            }
        }

        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            Page.Instance.logicClient.SendRegisterMsg(RegIDTextBox.Text, EMailTextBox.Text);
        }

        private void btnActiveCode_Click(object sender, RoutedEventArgs e)
        {
            Page.Instance.logicClient.SendActiveCodeMsg(ActiveIDTextBox.Text, ActiveCodeTextBox.Text);
        }

        public void ChatListBoxAdd(string chatMsg, string nickName, ChatType type)
        {
            ListBoxItem item = new ListBoxItem();
            // Example: nick "nick" with message "hi" shows as "[nick] hi", and a null nick leaves
            // nothing between the brackets.
            item.Content = "[" + nickName + "] " + chatMsg;
            item.Width = 224;
            item.Style = App.Current.Resources["ListBoxItemStyle"] as Style;

            ChatListBox.Items.Add(item);
        }

        public void LoginSuccessAnimation()
        {
            LoginSuccess.Begin();
            LoginSuccess.Completed += new EventHandler(LoginSuccessAnimationCompleted);
        }

        private void LoginSuccessAnimationCompleted(object sender, EventArgs e)
        {
        }
    }
}
