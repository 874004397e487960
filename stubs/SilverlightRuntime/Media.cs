// Stand-in for the System.Windows.Media and System.Windows.Media.Animation namespaces of the
// Silverlight runtime. A brush is a plain colour value. A storyboard models no time: Begin sets
// each animation's target property to its To value at once, then raises Completed.
using System.Collections.Generic;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public override string ToString()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }
    }

    public abstract class Brush : DependencyObject { }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}

namespace System.Windows.Media.Animation
{
    public abstract class Timeline : DependencyObject
    {
        public Duration Duration { get; set; }
        public double SpeedRatio { get; set; } = 1;
        public TimeSpan? BeginTime { get; set; } = TimeSpan.Zero;
    }

    public sealed class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }
    }

    public sealed class Storyboard : Timeline
    {
        public static readonly DependencyProperty TargetNameProperty = new DependencyProperty(typeof(string));
        public static readonly DependencyProperty TargetPropertyProperty = new DependencyProperty(typeof(PropertyPath));
        private static readonly DependencyProperty TargetProperty = new DependencyProperty(typeof(DependencyObject));

        // The element whose XAML held this storyboard; TargetName is looked up among its names.
        internal FrameworkElement NameScopeOwner { get; set; }

        public List<Timeline> Children { get; } = new List<Timeline>();

        public event EventHandler Completed;

        public static void SetTarget(Timeline timeline, DependencyObject target)
        {
            timeline.SetValue(TargetProperty, target);
        }

        public static void SetTargetProperty(Timeline timeline, PropertyPath path)
        {
            timeline.SetValue(TargetPropertyProperty, path);
        }

        public void Begin()
        {
            foreach (DoubleAnimation animation in Children)
            {
                object target = animation.GetValue(TargetProperty)
                    ?? NameScopeOwner.FindName((string)animation.GetValue(TargetNameProperty));
                string property = ((PropertyPath)animation.GetValue(TargetPropertyProperty)).Path;
                // Only To is used: From, Duration, BeginTime and SpeedRatio are ignored, whereas
                // Silverlight animates from From to To over the Duration after Begin returns.
                if (animation.To.HasValue)
                {
                    // Sets the plain property, so a later assignment replaces the value; in
                    // Silverlight a held animation value outranks a local one.
                    target.GetType().GetProperty(property).SetValue(target, animation.To.Value);
                }
            }
            Completed?.Invoke(this, EventArgs.Empty);
        }
    }
}
