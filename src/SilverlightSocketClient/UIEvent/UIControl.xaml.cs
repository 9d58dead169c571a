/*
 * Creates the account panel in the constructor and adds it to this control's layout root, exposing
 * it as accountUI for LogicClient.
 */
using System.Windows.Controls;

namespace SilverlightSocketClient.UIEvent
{
    public partial class UIControl : UserControl
    {
        public AccountUI accountUI = null;

        public UIControl()
        {
            InitializeComponent();

            accountUI = new AccountUI();
            LayoutRoot.Children.Add(accountUI);
        }
    }
}
