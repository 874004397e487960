// Stand-in for the System.Windows.Shapes namespace of the Silverlight runtime: a shape keeps its
// fill as a plain value and draws nothing.
namespace System.Windows.Shapes
{
    public abstract class Shape : FrameworkElement
    {
        public Media.Brush Fill { get; set; }
    }

    public sealed class Ellipse : Shape { }
}
