// Stand-in for the Silverlight runtime, which does not run here: its UI thread, keys, storyboards and the browser's alert.
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Threading;

namespace System.Windows.Threading
{
    // One UI thread runs the queued work in order; what the work throws goes to Application.Current's
    // UnhandledException, and the app goes on when a handler sets Handled.
    public sealed class Dispatcher
    {
        internal static readonly Dispatcher UI = new Dispatcher();

        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        private Dispatcher()
        {
            new Thread(Run) { IsBackground = true, Name = "UI" }.Start();
        }

        public void BeginInvoke(Action a) => work.Add(a);

        public void BeginInvoke(Delegate d, params object[] args) =>
            work.Add(() => d.Method.Invoke(d.Target, BindingFlags.DoNotWrapExceptions, null, args, null));

        private void Run()
        {
            foreach (var action in work.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    var args = new ApplicationUnhandledExceptionEventArgs(e);
                    Application.Current?.OnUnhandledException(args);
                    if (!args.Handled)
                        throw;
                }
            }
        }
    }
}

namespace System.Windows.Input
{
    public enum Key
    {
        None, Enter
    }

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; internal set; }
    }
}

namespace System.Windows.Media.Animation
{
    // With nothing to draw, a storyboard that begins says so on the console and completes once it has run.
    public class Storyboard : DependencyObject
    {
        public string Name { get; set; }

        public event EventHandler Completed;

        public void Begin()
        {
            Console.WriteLine("storyboard " + Name + " begins");
            Dispatcher.BeginInvoke(() => Completed?.Invoke(this, EventArgs.Empty));
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    // An alert shows where a person sees it here: the console.
    public class HtmlWindow
    {
        public void Alert(string alertText) => Console.WriteLine("alert: " + alertText);
    }
}

// The app's using directives name these namespaces; C# refuses a namespace with no type in it.
namespace System.Windows.Ink
{
    public class Stroke : DependencyObject
    {
    }
}

namespace System.Windows.Interop
{
    public class Settings
    {
    }
}
