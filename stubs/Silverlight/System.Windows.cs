// Stand-in for the Silverlight runtime, which does not run here: the members of System.Windows that the app calls,
// with no rendering and no layout. Application.LoadComponent reads a view's embedded .xaml into its component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace System.Windows
{
    public class DependencyObject
    {
        public Dispatcher Dispatcher => Dispatcher.UI;
    }

    public class Deployment : DependencyObject
    {
        public static Deployment Current { get; } = new Deployment();
    }

    public class UIElement : DependencyObject
    {
        public event EventHandler<KeyEventArgs> KeyDown;

        internal void OnKeyDown(Key key) => KeyDown?.Invoke(this, new KeyEventArgs { Key = key });
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> names;

        public string Name { get; set; }
        public double Width { get; set; } = double.NaN;
        public Style Style { get; set; }
        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();

        public event RoutedEventHandler Loaded;

        public object FindName(string name) => names != null && names.TryGetValue(name, out var found) ? found : null;

        internal void OnLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());
    }

    public class Style : DependencyObject
    {
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exceptionObject)
        {
            ExceptionObject = exceptionObject;
        }

        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();
        public UIElement RootVisual { get; set; }

        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        // resourceLocator: "/Assembly;component/path.xaml", the path being the embedded resource's name.
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            using (var xaml = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]))
            {
                var names = new Dictionary<string, object>();
                if (component is FrameworkElement element)
                    element.names = names;
                Fill(component, XElement.Load(xaml), component, names);
            }
        }

        internal void OnStartup() => Startup?.Invoke(this, new StartupEventArgs());
        internal void OnExit() => Exit?.Invoke(this, EventArgs.Empty);
        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);

        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static object Create(XElement element, object component, Dictionary<string, object> names)
        {
            // Types are found by local name among this assembly's exported types only, with the
            // XML namespace ignored, unlike Silverlight, which maps each xmlns to its namespaces
            // and assemblies; Single throws when no type or more than one has that name.
            var type = typeof(Application).Assembly.GetExportedTypes().Single(t => t.Name == element.Name.LocalName);
            var created = Activator.CreateInstance(type);
            Fill(created, element, component, names);
            return created;
        }

        // Attributes become properties, event attributes the component's handler of that name; x:Name goes into the
        // component's names, children into Children or Content, and a property element's children into that dictionary.
        private static void Fill(object target, XElement element, object component, Dictionary<string, object> names)
        {
            var type = target.GetType();
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name != X + "Class" && a.Name != X + "Key"))
            {
                if (attribute.Name == X + "Name")
                {
                    names[attribute.Value] = target;
                    type.GetProperty("Name")?.SetValue(target, attribute.Value);
                }
                else if (type.GetEvent(attribute.Name.LocalName) is EventInfo handled)
                    handled.AddEventHandler(target, Delegate.CreateDelegate(handled.EventHandlerType, component, attribute.Value));
                else
                {
                    var property = type.GetProperty(attribute.Name.LocalName);
                    // The value goes through Convert.ChangeType alone, so a markup extension such
                    // as {StaticResource} throws here where Silverlight resolves it, and an
                    // attribute naming no property ends in a NullReferenceException rather than
                    // Silverlight's XamlParseException.
                    property.SetValue(target, Convert.ChangeType(attribute.Value, property.PropertyType));
                }
            }
            foreach (var child in element.Elements())
            {
                var propertyName = child.Name.LocalName.Split('.');
                if (propertyName.Length == 2)
                {
                    var dictionary = (IDictionary)type.GetProperty(propertyName[1]).GetValue(target);
                    foreach (var entry in child.Elements())
                        dictionary.Add((string)entry.Attribute(X + "Key") ?? (string)entry.Attribute(X + "Name"), Create(entry, component, names));
                }
                else if (target is Grid grid)
                    grid.Children.Add((UIElement)Create(child, component, names));
                else
                    type.GetProperty("Content").SetValue(target, Create(child, component, names));
            }
        }
    }
}
