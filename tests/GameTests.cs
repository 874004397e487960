using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Xunit;

namespace BrainVita.Tests
{
    public class GameTests
    {
        // A winning game, as jumps "marble>target highlighter".
        private static readonly string[] WinningGame =
        {
            "marble5>highLighter33", "marble8>highLighter10", "marble1>highLighter9", "marble3>highLighter1",
            "marble8>highLighter8", "marble7>highLighter9", "marble11>highLighter3", "marble13>highLighter11",
            "marble16>highLighter4", "marble3>highLighter9", "marble14>highLighter16", "marble14>highLighter4",
            "marble17>highLighter6", "marble11>highLighter11", "marble19>highLighter17", "marble19>highLighter6",
            "marble27>highLighter16", "marble20>highLighter22", "marble20>highLighter9", "marble14>highLighter16",
            "marble14>highLighter17", "marble24>highLighter11", "marble19>highLighter17", "marble26>highLighter24",
            "marble23>highLighter25", "marble32>highLighter24", "marble19>highLighter29", "marble30>highLighter32",
            "marble30>highLighter24", "marble23>highLighter23", "marble23>highLighter31",
        };

        /// <summary>
        /// The names are marble1 to marble32, since Range(1, 32) yields 1 through 32: one marble
        /// for each of the 33 highlighters but the empty centre.
        /// </summary>
        private static readonly string[] Marbles = Enumerable.Range(1, 32).Select(i => "marble" + i).ToArray();

        /// <summary>
        /// Returns the root that App's Startup handler set; the cast throws if that root is not a
        /// Page.
        /// </summary>
        private static Page Start()
        {
            App app = new App();
            PlugIn.Start(app);
            return (Page)app.RootVisual;
        }

        /// <summary>
        /// The cast is unchecked: a name that is not in the page's XAML gives null, which fails
        /// later, as in Click, where LeftClick reads Visibility on it.
        /// </summary>
        private static T Find<T>(Page page, string name)
        {
            return (T)page.FindName(name);
        }

        /// <summary>
        /// Goes through PlugIn.LeftClick, so a collapsed element takes no click, as on screen.
        /// </summary>
        private static void Click(Page page, string name)
        {
            PlugIn.LeftClick(Find<UIElement>(page, name));
        }

        /// <summary>
        /// "marble5&gt;highLighter33" splits into two clicks: select marble5, then click the target
        /// ring highLighter33.
        /// </summary>
        private static void Jump(Page page, string jump)
        {
            string[] names = jump.Split('>');
            Click(page, names[0]);
            Click(page, names[1]);
        }

        /// <summary>
        /// Returns the shown rings in number order, highLighter1 to highLighter33, so the expected
        /// arrays below must keep that order.
        /// </summary>
        private static string[] ShownHighlighters(Page page)
        {
            return Enumerable.Range(1, 33).Select(i => "highLighter" + i)
                .Where(name => Find<UIElement>(page, name).Visibility == Visibility.Visible).ToArray();
        }

        private static string FillOf(Page page, string name)
        {
            // Color.ToString gives #AARRGGBB in upper-case hex, the form the fill assertions
            // compare against.
            return ((SolidColorBrush)Find<Ellipse>(page, name).Fill).Color.ToString();
        }

        private static (int Row, int Column) CellOf(Page page, string name)
        {
            Ellipse marble = Find<Ellipse>(page, name);
            // An unset Grid.Row or Grid.Column reads 0, the int default, so an element with
            // neither set gives (0, 0).
            return ((int)marble.GetValue(Grid.RowProperty), (int)marble.GetValue(Grid.ColumnProperty));
        }

        private static void AssertMarblesShown(Page page)
        {
            Assert.All(Marbles.Select(name => Find<Ellipse>(page, name)), marble =>
            {
                Assert.Equal(Visibility.Visible, marble.Visibility);
                // Size is checked along with visibility, so after a reset a marble left at any
                // size other than 34 fails.
                Assert.Equal(34, marble.Width);
                Assert.Equal(34, marble.Height);
            });
        }

        /// <summary>
        /// Builds the app by hand instead of calling Start, so that the root's type is asserted
        /// rather than cast.
        /// </summary>
        [Fact]
        public void StartupShowsTheFullBoardWithNothingSelected()
        {
            App app = new App();
            PlugIn.Start(app);

            Page page = Assert.IsType<Page>(app.RootVisual);
            AssertMarblesShown(page);
            // At the start no marble is in the centre cell (3,3).
            Assert.DoesNotContain((3, 3), Marbles.Select(name => CellOf(page, name)));
            Assert.Empty(ShownHighlighters(page));
            Assert.Equal(Visibility.Collapsed, Find<UIElement>(page, "ResetButton").Visibility);
            Assert.Equal(Visibility.Collapsed, Find<UIElement>(page, "ResultBlock").Visibility);
        }

        [Fact]
        public void SelectMarksTheMarbleAndItsTargetsAndClearsEarlierMarks()
        {
            Page page = Start();

            Click(page, "marble5");
            // Selecting marble5 shows its own ring and one target ring; the two fills differ:
            // #FFDF7017 for the selected marble's ring and #FFB1E3DB for the target.
            Assert.Equal(new[] { "highLighter5", "highLighter33" }, ShownHighlighters(page));
            Assert.Equal("#FFDF7017", FillOf(page, "highLighter5"));
            Assert.Equal("#FFB1E3DB", FillOf(page, "highLighter33"));

            // Another selection drops marble5's marks; marble10 shows only its own ring, so at the
            // start it has no jump.
            Click(page, "marble10");
            Assert.Equal(new[] { "highLighter10" }, ShownHighlighters(page));
        }

        [Fact]
        public void JumpMovesTheMarbleRemovesTheJumpedOneAndCounts()
        {
            Page page = Start();

            Click(page, "marble5");
            // The selected marble's own ring is no target: it makes no jump and keeps the marks.
            Click(page, "highLighter5");
            Assert.Equal((1, 3), CellOf(page, "marble5"));
            Assert.Equal(Visibility.Collapsed, Find<UIElement>(page, "ResetButton").Visibility);
            Click(page, "highLighter33");

            // marble5 lands in the centre (3,3) after jumping over marble10, which is hidden and
            // whose cell then reads (0, 0).
            Assert.Equal((3, 3), CellOf(page, "marble5"));
            Assert.Equal(Visibility.Collapsed, Find<UIElement>(page, "marble10").Visibility);
            Assert.Equal((0, 0), CellOf(page, "marble10"));
            TextBlock result = Find<TextBlock>(page, "ResultBlock");
            Assert.Equal(Visibility.Visible, result.Visibility);
            // One jump from 32 marbles leaves 31; the count and the reset button show only once a
            // jump is made.
            Assert.Equal("31 remaining", result.Text);
            Assert.Equal(Visibility.Visible, Find<UIElement>(page, "ResetButton").Visibility);
            Assert.Empty(ShownHighlighters(page));

            // marble2's only jump would cross (1,3), which is empty now.
            Click(page, "marble2");
            Assert.Equal(new[] { "highLighter2" }, ShownHighlighters(page));
        }

        /// <summary>
        /// Each case replays N jumps of the winning game, then the extra jump if it is not null: 32
        /// - 28 leaves 4, 32 - 29 leaves 3, 32 - 30 leaves 2, and all 31 jumps leave 1.
        /// </summary>
        [Theory]
        [InlineData(27, "marble31>highLighter23", "4 marbles?.. you can definitely do better.")]
        [InlineData(28, "marble19>highLighter27", "3 marbles remaining.. try harder.")]
        [InlineData(29, "marble30>highLighter26", "2 left; close, but there's still room for improvement.")]
        [InlineData(31, null, "Only 1 marble! you're GENIUS.")]
        public void GameOverRatesTheMarblesLeft(int openingJumps, string lastJump, string rating)
        {
            Page page = Start();

            foreach (string jump in WinningGame.Take(openingJumps))
            {
                Jump(page, jump);
            }
            if (lastJump != null)
            {
                Jump(page, lastJump);
            }

            // The rating is shown in the same ResultBlock that earlier held the count.
            Assert.Equal(rating, Find<TextBlock>(page, "ResultBlock").Text);
        }

        [Fact]
        public void ResetPutsEveryMarbleBackAndStartsTheCountAgain()
        {
            Page page = Start();
            // Cells are read before any jump, so that after the reset they can be compared marble
            // by marble.
            var firstCells = Marbles.Select(name => CellOf(page, name)).ToArray();
            foreach (string jump in WinningGame.Take(3))
            {
                Jump(page, jump);
            }

            Click(page, "ResetButton");

            Assert.Equal(firstCells, Marbles.Select(name => CellOf(page, name)).ToArray());
            AssertMarblesShown(page);
            Assert.Equal(Visibility.Collapsed, Find<UIElement>(page, "ResultBlock").Visibility);
            Assert.Equal(Visibility.Collapsed, Find<UIElement>(page, "ResetButton").Visibility);

            // The count starts again from 32: one jump after the reset reads 31, not the 28 that
            // carrying on from three earlier jumps would give.
            Jump(page, "marble5>highLighter33");
            Assert.Equal("31 remaining", Find<TextBlock>(page, "ResultBlock").Text);
        }
    }
}
