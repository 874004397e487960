// Stand-in for the System.Windows namespace of the Silverlight runtime: the element base classes,
// their plain-valued properties, Application and the parts of the browser plug-in that start an
// application and pass a left click to an element. No drawing, no layout.
using System.Collections.Generic;
using System.Windows.Input;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public enum HorizontalAlignment { Left, Center, Right, Stretch }

    public enum VerticalAlignment { Top, Center, Bottom, Stretch }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class RoutedEventArgs : EventArgs { }

    public sealed class StartupEventArgs : EventArgs { }

    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public enum GridUnitType { Auto, Pixel, Star }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }

        public double Value { get; }
        public GridUnitType GridUnitType { get; }
    }

    public struct Duration
    {
        public Duration(TimeSpan timeSpan)
        {
            TimeSpan = timeSpan;
        }

        public TimeSpan TimeSpan { get; }
    }

    public sealed class PropertyPath
    {
        public PropertyPath(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public sealed class DependencyProperty
    {
        internal DependencyProperty(Type propertyType)
        {
            PropertyType = propertyType;
            DefaultValue = propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null;
        }

        internal Type PropertyType { get; }
        internal object DefaultValue { get; }
    }

    public abstract class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            return values.TryGetValue(dp, out object value) ? value : dp.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            values[dp] = value;
        }
    }

    public sealed class ResourceDictionary : Dictionary<object, object>
    {
        public bool Contains(object key)
        {
            return ContainsKey(key);
        }
    }

    public abstract class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public double Opacity { get; set; } = 1;

        public event MouseButtonEventHandler MouseLeftButtonUp;

        internal virtual void OnLeftClick()
        {
            MouseLeftButtonUp?.Invoke(this, new MouseButtonEventArgs());
        }
    }

    public abstract class FrameworkElement : UIElement
    {
        // The names of the XAML that LoadComponent read into this element, x:Name to object.
        internal Dictionary<string, object> NameScope { get; set; }

        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Stretch;
        public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Stretch;
        public Cursor Cursor { get; set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        public object FindName(string name)
        {
            return NameScope != null && NameScope.TryGetValue(name, out object found) ? found : null;
        }
    }

    public class Application
    {
        public UIElement RootVisual { get; set; }

        public event StartupEventHandler Startup;

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        internal void OnStartup()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }
    }

    /// <summary>
    /// Stand-in for the browser plug-in's part: it starts an application and passes a left click
    /// to an element, as a host or a test does in place of a browser.
    /// </summary>
    public static class PlugIn
    {
        public static void Start(Application application)
        {
            application.OnStartup();
        }

        /// <summary>
        /// Left-clicks an element: MouseLeftButtonUp, or Click on a Button. A collapsed element
        /// isn't on screen and takes no click.
        /// </summary>
        public static void LeftClick(UIElement element)
        {
            if (element.Visibility != Visibility.Collapsed)
            {
                element.OnLeftClick();
            }
        }
    }
}
