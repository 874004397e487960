// Stand-in for the System.Windows.Controls namespace of the Silverlight runtime: the controls and
// panels that the page's XAML uses, with plain-valued properties and no layout.
using System.Collections.Generic;

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        public UIElement Content { get; set; }
    }

    public abstract class Panel : FrameworkElement
    {
        public Media.Brush Background { get; set; }
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = new DependencyProperty(typeof(int));
        public static readonly DependencyProperty ColumnProperty = new DependencyProperty(typeof(int));

        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
    }

    public sealed class RowDefinition : DependencyObject
    {
        public GridLength Height { get; set; }
    }

    public sealed class ColumnDefinition : DependencyObject
    {
        public GridLength Width { get; set; }
    }

    public class Button : FrameworkElement
    {
        public object Content { get; set; }

        public event RoutedEventHandler Click;

        /// <summary>
        /// Raises Click straight away; a Silverlight Button raises Click only after the left button
        /// is pressed and then released on it.
        /// </summary>
        internal override void OnLeftClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public sealed class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
    }
}
