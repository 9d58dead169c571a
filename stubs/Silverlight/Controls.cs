// Stand-in for the Silverlight runtime, which does not run here: the controls that the app and its views use.
// What a screen would show of them, an item added to a ListBox, is written to the console.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        public UIElement Content { get; set; }
    }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class Grid : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class Button : ButtonBase
    {
    }

    public class ListBoxItem : ContentControl
    {
    }

    public class ListBox : FrameworkElement
    {
        public ListBox()
        {
            Items = new ItemCollection(this);
        }

        public ItemCollection Items { get; }
    }

    public class ItemCollection : Collection<object>
    {
        private readonly ListBox owner;

        internal ItemCollection(ListBox owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            Console.WriteLine(owner.Name + ": " + ((item as ContentControl)?.Content ?? item));
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        internal void OnClick() => Click?.Invoke(this, new RoutedEventArgs());
    }
}
