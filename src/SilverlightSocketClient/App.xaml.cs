/*
 * Sets up the application by making the singleton page the root visual at startup and by turning
 * any unhandled exception into a browser alert.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;

namespace SilverlightSocketClient
{
    public partial class App : Application
    {
        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;
            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = SilverlightSocketClient.Page.Instance;
        }

        private void Application_Exit(object sender, EventArgs e)
        {
                
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            HtmlPage.Window.Alert(e.ExceptionObject.Message);
            // Marking the exception handled keeps the plugin running after the alert instead of
            // ending the application.
            e.Handled = true;
        }
    }
}
