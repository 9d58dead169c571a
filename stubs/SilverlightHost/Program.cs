// Stand-in for the browser page with the Silverlight plug-in, which does not run here. It does the plug-in's part:
// creates App on the UI thread, raises Startup and then Loaded on the RootVisual, and Exit when the input ends.
// Each console line is a person's input: "Name=text" types text into the TextBox of that x:Name,
// "Name" clicks the Button of that name or presses Enter in the TextBox of that name.
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using SilverlightSocketClient;

namespace SilverlightHost
{
    public static class Program
    {
        public static void Main()
        {
            Start();
            string line;
            while ((line = Console.ReadLine()) != null)
                Input(line);
            OnUIThread(() => Application.Current.OnExit());
        }

        public static void Start() => OnUIThread(() =>
        {
            new App().OnStartup();
            ((FrameworkElement)Application.Current.RootVisual).OnLoaded();
        });

        public static void Input(string line) => OnUIThread(() =>
        {
            var parts = line.Split('=', 2);
            var control = Find(Application.Current.RootVisual, parts[0]);
            if (control is TextBox box && parts.Length == 2)
                box.Text = parts[1];
            else if (control is ButtonBase button)
                button.OnClick();
            else if (control is TextBox enterBox)
                enterBox.OnKeyDown(Key.Enter);
            else
                Console.WriteLine("no TextBox or Button named " + parts[0]);
        });

        // Finds a control by its x:Name through the nested UserControls.
        public static object Find(object element, string name) => element switch
        {
            UserControl control => control.FindName(name) ?? Find(control.Content, name),
            Grid grid => grid.Children.Select(child => Find(child, name)).FirstOrDefault(found => found != null),
            _ => null,
        };

        private static void OnUIThread(Action action)
        {
            using (var done = new ManualResetEventSlim())
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    try
                    {
                        action();
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }
    }
}
