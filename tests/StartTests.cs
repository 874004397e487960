using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Xunit;

namespace BrainVita.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartupShowsTheFullBoardWithNothingSelected()
        {
            App app = new App();
            PlugIn.Start(app);

            Page page = Assert.IsType<Page>(app.RootVisual);
            Ellipse[] marbles = Enumerable.Range(1, 32).Select(i => (Ellipse)page.FindName("marble" + i)).ToArray();
            Assert.All(marbles, marble =>
            {
                Assert.Equal(Visibility.Visible, marble.Visibility);
                Assert.Equal(34, marble.Width);
                Assert.Equal(34, marble.Height);
            });
            Assert.DoesNotContain(marbles, marble =>
                (int)marble.GetValue(Grid.RowProperty) == 3 && (int)marble.GetValue(Grid.ColumnProperty) == 3);
            Assert.All(Enumerable.Range(1, 33), i =>
                Assert.Equal(Visibility.Collapsed, ((UIElement)page.FindName("highLighter" + i)).Visibility));
            Assert.Equal(Visibility.Collapsed, ((UIElement)page.FindName("ResetButton")).Visibility);
            Assert.Equal(Visibility.Collapsed, ((UIElement)page.FindName("ResultBlock")).Visibility);
        }
    }
}
