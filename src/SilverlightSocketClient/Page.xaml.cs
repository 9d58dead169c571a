/*
 * Holds the single page that owns the network client, the logic client and the UI control, which
 * all code reaches through Page.Instance. Creating the page builds all three through field
 * initializers. On Loaded, the page starts connecting and then adds the UI control to its layout
 * root.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using System.Net.Sockets;

using NetworkC;
using LogicC;

using SilverlightSocketClient.UIEvent;

namespace SilverlightSocketClient
{
    public sealed partial class Page : UserControl
    {
        private static volatile Page instance;
        private static object syncRoot = new Object();

        public NetworkClient networkClient = new NetworkClient();
        public LogicClient logicClient = new LogicClient();
        public UIControl uiControl = new UIControl();

        private Page()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(Page_Loaded);
        }

        public static Page Instance
        {
            get
            {
                // Double-checked locking: with the volatile field and the lock, concurrent first
                // calls still create only one Page.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new Page();
                    }
                }

                return instance;
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            networkClient.ClientStart();
            LayoutRoot.Children.Add(uiControl);
        }
    }
}
