// Stand-in for the System.Windows.Input namespace of the Silverlight runtime: the mouse event that
// the page handles and the cursor that its XAML names.
namespace System.Windows.Input
{
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public sealed class MouseButtonEventArgs : RoutedEventArgs { }

    public sealed class Cursor { }

    public static class Cursors
    {
        public static Cursor Hand { get; } = new Cursor();
    }
}
