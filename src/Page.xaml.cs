/*
 * Runs a peg-solitaire board on a 7×7 grid: 33 hole ellipses form a cross, 32 marbles start on
 * every hole but the centre, and each hole has a highlighter ellipse. Three [row, col] arrays map
 * cells to these elements, and MarblePositions is the live state that rule checks, moves and
 * resets read or rewrite. Clicking a marble lights it orange and lights each empty hole it can
 * jump to. Clicking a lit hole moves the orange marble, removes the jumped one and reports the
 * count or a final verdict. At start and on reset the marbles shrink to zero, the Bubbles
 * storyboard plays, and its Completed event regrows them with random delays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace BrainVita
{
    public partial class Page : UserControl
    {
        #region private variables
        /// <summary>
        /// Hole ellipses in name order; the capacity of 33 matches the holes added by
        /// FillHomesList.
        /// </summary>
        private readonly List<Ellipse> Homes = new List<Ellipse>(33);
        /// <summary>
        /// Marble ellipses in name order; HideMarbles and ShowMarbles walk this list, so every
        /// marble is sized and animated whether or not it is still on the board.
        /// </summary>
        private readonly List<Ellipse> Marbles = new List<Ellipse>(32);
        /// <summary>
        /// Indexed [row, col]; the 33 cells of the cross hold their hole ellipse and the four 2×2
        /// corner blocks stay null, which is how IsValidPosition tells a real hole from an
        /// off-board cell.
        /// </summary>
        private readonly Ellipse[,] HomePositions = new Ellipse[7, 7];
        /// <summary>
        /// Live board state: a cell holds the marble sitting there, or null when the hole is empty
        /// or absent; the two null cases are told apart only through HomePositions.
        /// </summary>
        private readonly Ellipse[,] MarblePositions = new Ellipse[7, 7];
        /// <summary>
        /// Same cell layout as HomePositions, one highlighter per hole, so the cell of a clicked
        /// highlighter is the target hole.
        /// </summary>
        private readonly Ellipse[,] HighlighterPositions = new Ellipse[7, 7];
        /// <summary>
        /// Marbles still on the board; starts at 32, drops by one per jump and is set back to 32 by
        /// ResetButton_Click.
        /// </summary>
        private int MarbleCount = 32;
        #endregion private variables

        public Page()
        {
            // Must run first, because every method below reads the named ellipses that the markup
            // creates.
            InitializeComponent();

            InitializeHomePositions();
            // Highlighters must be placed in their array before HideHighlighters runs, since that
            // method only collapses non-null cells.
            InitializeHighlighters();
            HideHighlighters();
            // Placement leaves [3,3] empty, the only hole a first jump can land in.
            InitializeMarblePositions();
            FillHomesList();
            FillMarblesList();

            // Reset stays hidden until the first jump shows it.
            this.ResetButton.Visibility = System.Windows.Visibility.Collapsed;

            // Marbles are shrunk to zero size rather than collapsed, so the grow animation started
            // after Bubbles can bring them back.
            HideMarbles();
            // Subscribed once here; InitializeBoard restarts Bubbles, and each completion runs
            // ShowMarbles again.
            this.Bubbles.Completed += new EventHandler(Bubbles_Completed);
            Bubbles.Begin();
        }

        /// <summary>
        /// Fills the homes list with ellipse positions, so we can
        /// quickly iterate through these later.
        /// </summary>
        private void FillHomesList()
        {
            // Order here follows the ellipse names, not the grid; the grid layout is set in
            // InitializeHomePositions.
            Homes.Add(ellipse1);
            Homes.Add(ellipse2);
            Homes.Add(ellipse3);
            Homes.Add(ellipse4);
            Homes.Add(ellipse5);
            Homes.Add(ellipse6);
            Homes.Add(ellipse7);
            Homes.Add(ellipse8);
            Homes.Add(ellipse9);
            Homes.Add(ellipse10);
            Homes.Add(ellipse11);
            Homes.Add(ellipse12);
            Homes.Add(ellipse13);
            Homes.Add(ellipse14);
            Homes.Add(ellipse15);
            Homes.Add(ellipse16);
            Homes.Add(ellipse17);
            Homes.Add(ellipse18);
            Homes.Add(ellipse19);
            Homes.Add(ellipse20);
            Homes.Add(ellipse21);
            Homes.Add(ellipse22);
            Homes.Add(ellipse23);
            Homes.Add(ellipse24);
            Homes.Add(ellipse25);
            Homes.Add(ellipse26);
            Homes.Add(ellipse27);
            Homes.Add(ellipse28);
            Homes.Add(ellipse29);
            Homes.Add(ellipse30);
            Homes.Add(ellipse31);
            Homes.Add(ellipse32);
            Homes.Add(ellipse33);
        }

        /// <summary>
        /// Fills the Marbles list with marble UI positions, so we can
        /// quickly iterate through these later.
        /// </summary>
        private void FillMarblesList()
        {
            // Order follows the marble names; each marble's starting cell is set in
            // InitializeMarblePositions.
            Marbles.Add(marble1);
            Marbles.Add(marble2);
            Marbles.Add(marble3);
            Marbles.Add(marble4);
            Marbles.Add(marble5);
            Marbles.Add(marble6);
            Marbles.Add(marble7);
            Marbles.Add(marble8);
            Marbles.Add(marble9);
            Marbles.Add(marble10);
            Marbles.Add(marble11);
            Marbles.Add(marble12);
            Marbles.Add(marble13);
            Marbles.Add(marble14);
            Marbles.Add(marble15);
            Marbles.Add(marble16);
            Marbles.Add(marble17);
            Marbles.Add(marble18);
            Marbles.Add(marble19);
            Marbles.Add(marble20);
            Marbles.Add(marble21);
            Marbles.Add(marble22);
            Marbles.Add(marble23);
            Marbles.Add(marble24);
            Marbles.Add(marble25);
            Marbles.Add(marble26);
            Marbles.Add(marble27);
            Marbles.Add(marble28);
            Marbles.Add(marble29);
            Marbles.Add(marble30);
            Marbles.Add(marble31);
            Marbles.Add(marble32);
        }

        private void Bubbles_Completed(object sender, EventArgs e)
        {
            // Growing starts only once the Bubbles storyboard has finished.
            ShowMarbles();
        }

        private void marble_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Sender is a marble ellipse; its cell is looked up in MarblePositions, so the marble
            // must be on the board to be found.
            Ellipse ClickedMarble = (Ellipse)sender;

            // Clears the highlights of any earlier selection so only this marble's options show.
            HideHighlighters();

            int Row = -1;
            int Col = -1;
            GetEllipsePosition(ClickedMarble, ref Row, ref Col, MarblePositions);

            // The selected marble's own highlighter is lit orange; GetMarbleToMove later finds the
            // mover as the only lit highlighter with a marble on it.
            this.HighlighterPositions[Row, Col].Visibility = System.Windows.Visibility.Visible;
            this.HighlighterPositions[Row, Col].Fill = new SolidColorBrush(new Color() { A = 255, R = 223, G = 112, B = 23 });

            //check for a valid position to the bottom
            if (IsValidPosition(Row, Col, Row + 2, Col))
            {
                // Lights the landing hole; for Row = 1 and Col = 3 this is [3,3], the empty centre
                // at start, reached by jumping over [2,3].
                this.HighlighterPositions[Row + 2, Col].Visibility = System.Windows.Visibility.Visible;
                this.HighlighterPositions[Row + 2, Col].Fill = new SolidColorBrush(new Color() { A = 255, R = 177, G = 227, B = 219 });
            }

            //check for a valid position to the right
            if (IsValidPosition(Row, Col, Row, Col + 2))
            {
                // Targets share one pale fill, so they are told apart from the orange origin only
                // by colour.
                this.HighlighterPositions[Row, Col + 2].Visibility = System.Windows.Visibility.Visible;
                this.HighlighterPositions[Row, Col + 2].Fill = new SolidColorBrush(new Color() { A = 255, R = 177, G = 227, B = 219 });
            }

            //check for a valid position to the top
            if (IsValidPosition(Row, Col, Row - 2, Col))
            {
                // Upward jump; for Row = 5 and Col = 3 the target is [3,3] over [4,3].
                this.HighlighterPositions[Row - 2, Col].Visibility = System.Windows.Visibility.Visible;
                this.HighlighterPositions[Row - 2, Col].Fill = new SolidColorBrush(new Color() { A = 255, R = 177, G = 227, B = 219 });
            }

            //check for a valid position to the left
            if (IsValidPosition(Row, Col, Row, Col - 2))
            {
                // Leftward jump; for Row = 3 and Col = 5 the target is [3,3] over [3,4].
                this.HighlighterPositions[Row, Col  - 2].Visibility = System.Windows.Visibility.Visible;
                this.HighlighterPositions[Row, Col - 2].Fill = new SolidColorBrush(new Color() { A = 255, R = 177, G = 227, B = 219 });
            }
        }

        private void HideHighlighters()
        {
            // Walks all 49 cells; corner cells have no highlighter and are skipped by the null
            // test.
            for (int Row = 0; Row < 7; Row++)
            {
                for (int Col = 0; Col < 7; Col++)
                {
                    if (this.HighlighterPositions[Row, Col] != null)
                    {
                        this.HighlighterPositions[Row, Col].Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Confirms whether a move is valid
        /// </summary>
        /// <param name="Row">Current row</param>
        /// <param name="Col">Current column</param>
        /// <param name="tempRow">Temp row</param>
        /// <param name="tempCol">Temp column</param>
        private bool IsValidPosition(int Row, int Col, int tempRow, int tempCol)
        {
            // Assumes the caller passes a target exactly two cells away along one axis from a cell
            // holding a marble; the origin cell itself is not checked here.
            bool ValidPosition = false;

            // Bounds come first so the array reads below never index outside 0..6.
            if (tempRow < 7 && tempCol < 7 && tempRow > -1 && tempCol > -1) //is a row and column within the matrix
            {
                if (this.HomePositions[tempRow, tempCol] != null) //is there an ellipse at the position
                {
                    if (this.MarblePositions[tempRow, tempCol] == null) //is there no marble at the position
                    {
                        //determine direction - horizontal/vertical
                        int RowToEliminate = -1;
                        int ColToEliminate = -1;
                        //HORIZONTAL
                        if (Row == tempRow)
                        {
                            //determine the column of the marble to eliminate, which should be between the current column and the temp column
                            ColToEliminate = (Col - ((Col - tempCol) / 2));
                            // Example: Col = 1 and tempCol = 3 give 1 - (-2 / 2) = 2; Col = 5 and
                            // tempCol = 3 give 5 - (2 / 2) = 4, the cell between in either
                            // direction.
                            RowToEliminate = Row;
                        }
                        else
                        {
                            // Any change of row is treated as vertical; Row = 5 and tempRow = 3
                            // give 5 - (2 / 2) = 4.
                            RowToEliminate = (Row - ((Row - tempRow) / 2));
                            ColToEliminate = Col;
                        }

                        //if there is a marble to eliminate, then the move is valid.
                        if (this.MarblePositions[RowToEliminate, ColToEliminate] != null)
                        {
                            // When both ends lie in the cross and are two apart on one line, the
                            // middle cell is a hole as well, so no HomePositions check is needed
                            // here.
                            ValidPosition = true;
                        }
                    }
                }
            }
            // False whenever any of the nested checks fails.
            return ValidPosition;
        }

        /// <summary>
        /// Finds the row and column for the specified ellipse object
        /// </summary>
        private static void GetEllipsePosition(Ellipse ClickedEllipse, ref int Row, ref int Col, Ellipse[,] EllipseList)
        {
            // Matches by reference; when no cell matches, Row and Col keep what the caller passed
            // in, which is -1 at every call site here.
            bool found = false;
            for (int rownum = 0; rownum < 7; rownum++)
            {
                for (int colnum = 0; colnum < 7; colnum++)
                {
                    if (EllipseList[rownum, colnum] != null)
                    {
                        if (EllipseList[rownum, colnum] == ClickedEllipse)
                        {
                            Row = rownum;
                            Col = colnum;
                            found = true;
                            // This break leaves only the column loop; the flag test below ends the
                            // row loop too.
                            break;
                        }
                    }
                }
                if (found)
                {
                    break;
                }
            }
        }

        private void HideMarbles()
        {
            // Size 0 keeps each marble in the layout but unseen; Visibility is left as it is.
            for (int i = 0; i < this.Marbles.Count; i++)
            {
                this.Marbles[i].Height = 0;
                this.Marbles[i].Width = 0;
            }
        }

        private void ShowMarbles()
        {
            Storyboard story = new Storyboard();
            Random rand = new Random();
            for (int i = 0; i < this.Marbles.Count; i++)
            {
                // Next(50, 100) returns 50 to 99, so each delay is 0.50 to 0.99 s; a draw of 73
                // starts that marble at 0.73 s, which staggers the pop-in.
                TimeSpan span = TimeSpan.FromSeconds(rand.Next(50, 100) / 100.0);
                AnimateMarble(this.Marbles[i], story, span);
            }
            // One storyboard holds both animations of every marble and starts them all at once,
            // each waiting out its own delay.
            story.Begin();
        }

        /// <summary>
        /// Animates a single marble
        /// </summary>
        private static void AnimateMarble(FrameworkElement marble, Storyboard storyboard, TimeSpan BeginTime)
        {
            // Grows from 0 to 34; SpeedRatio 3 plays the half-second duration about three times
            // faster.
            DoubleAnimation doubleAnimation = new DoubleAnimation() { From = 0, To = 34, SpeedRatio = 3, Duration = new Duration(TimeSpan.FromSeconds(.5)), BeginTime = BeginTime };

            Storyboard.SetTarget(doubleAnimation, marble);
            // The path names the element's own Height property; the second animation below does
            // the same for Width.
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("Height"));
            storyboard.Children.Add(doubleAnimation);

            // A second timeline is needed because one animation targets only one property.
            doubleAnimation = new DoubleAnimation() { From = 0, To = 34, SpeedRatio = 3, Duration = new Duration(TimeSpan.FromSeconds(.5)), BeginTime = BeginTime };

            Storyboard.SetTarget(doubleAnimation, marble);
            Storyboard.SetTargetProperty(doubleAnimation, new PropertyPath("Width"));
            storyboard.Children.Add(doubleAnimation);

            // Drops any resource keyed "storyboard" from the marble; the new animations live in
            // the caller's storyboard, not in the marble's resources.
            if (marble.Resources.Contains("storyboard"))
            {
                marble.Resources.Remove("storyboard");
            }
        }

        /// <summary>
        /// Resets the board to its starting state
        /// </summary>
        private void InitializeBoard()
        {
            // Order matters: positions are rebuilt before InitializeMarbleUI reads them to place
            // and show each marble, and marbles are then shrunk so Bubbles can regrow them.
            this.ResultBlock.Visibility = System.Windows.Visibility.Collapsed;
            InitializeMarblePositions();
            InitializeMarbleUI();
            HideMarbles();
            HideHighlighters();
            Bubbles.Begin();
        }

        /// <summary>
        /// Initializes all marble UI Positions
        /// </summary>
        private void InitializeMarbleUI()
        {
            // Undoes EliminateMiddleMarble, which collapsed taken marbles and parked them at
            // [0,0], and undoes moves by restoring each marble's grid cell from MarblePositions.
            for (int Row = 0; Row < 7; Row++)
            {
                for (int Col = 0; Col < 7; Col++)
                {
                    if (this.MarblePositions[Row, Col] != null)
                    {
                        this.MarblePositions[Row, Col].SetValue(Grid.RowProperty, Row);
                        this.MarblePositions[Row, Col].SetValue(Grid.ColumnProperty, Col);
                        this.MarblePositions[Row, Col].Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the Highlighter Positions
        /// </summary>
        private void InitializeHighlighters()
        {
            // Same cells as InitializeHomePositions; the centre [3,3] gets highLighter33, so the
            // numbering skips from 16 to 17 around it.
            this.HighlighterPositions[0, 2] = this.highLighter1;
            this.HighlighterPositions[0, 3] = this.highLighter2;
            this.HighlighterPositions[0, 4] = this.highLighter3;
            this.HighlighterPositions[1, 2] = this.highLighter4;
            this.HighlighterPositions[1, 3] = this.highLighter5;
            this.HighlighterPositions[1, 4] = this.highLighter6;
            this.HighlighterPositions[2, 0] = this.highLighter7;
            this.HighlighterPositions[2, 1] = this.highLighter8;
            this.HighlighterPositions[2, 2] = this.highLighter9;
            this.HighlighterPositions[2, 3] = this.highLighter10;
            this.HighlighterPositions[2, 4] = this.highLighter11;
            this.HighlighterPositions[2, 5] = this.highLighter12;
            this.HighlighterPositions[2, 6] = this.highLighter13;
            this.HighlighterPositions[3, 0] = this.highLighter14;
            this.HighlighterPositions[3, 1] = this.highLighter15;
            this.HighlighterPositions[3, 2] = this.highLighter16;
            this.HighlighterPositions[3, 3] = this.highLighter33;
            this.HighlighterPositions[3, 4] = this.highLighter17;
            this.HighlighterPositions[3, 5] = this.highLighter18;
            this.HighlighterPositions[3, 6] = this.highLighter19;
            this.HighlighterPositions[4, 0] = this.highLighter20;
            this.HighlighterPositions[4, 1] = this.highLighter21;
            this.HighlighterPositions[4, 2] = this.highLighter22;
            this.HighlighterPositions[4, 3] = this.highLighter23;
            this.HighlighterPositions[4, 4] = this.highLighter24;
            this.HighlighterPositions[4, 5] = this.highLighter25;
            this.HighlighterPositions[4, 6] = this.highLighter26;
            this.HighlighterPositions[5, 2] = this.highLighter27;
            this.HighlighterPositions[5, 3] = this.highLighter28;
            this.HighlighterPositions[5, 4] = this.highLighter29;
            this.HighlighterPositions[6, 2] = this.highLighter30;
            this.HighlighterPositions[6, 3] = this.highLighter31;
            this.HighlighterPositions[6, 4] = this.highLighter32;
        }

        /// <summary>
        /// Initializes the home positions (Essentially the Y column and the X row)
        /// </summary>
        private void InitializeHomePositions()
        {
            // The 33 filled cells form the cross; the 2×2 corner blocks stay null and mark cells
            // that are off the board.
            this.HomePositions[0, 2] = this.ellipse1;
            this.HomePositions[0, 3] = this.ellipse2;
            this.HomePositions[0, 4] = this.ellipse3;
            this.HomePositions[1, 2] = this.ellipse4;
            this.HomePositions[1, 3] = this.ellipse5;
            this.HomePositions[1, 4] = this.ellipse6;
            this.HomePositions[2, 0] = this.ellipse7;
            this.HomePositions[2, 1] = this.ellipse8;
            this.HomePositions[2, 2] = this.ellipse9;
            this.HomePositions[2, 3] = this.ellipse10;
            this.HomePositions[2, 4] = this.ellipse11;
            this.HomePositions[2, 5] = this.ellipse12;
            this.HomePositions[2, 6] = this.ellipse13;
            this.HomePositions[3, 0] = this.ellipse14;
            this.HomePositions[3, 1] = this.ellipse15;
            this.HomePositions[3, 2] = this.ellipse16;
            this.HomePositions[3, 3] = this.ellipse33;
            this.HomePositions[3, 4] = this.ellipse17;
            this.HomePositions[3, 5] = this.ellipse18;
            this.HomePositions[3, 6] = this.ellipse19;
            this.HomePositions[4, 0] = this.ellipse20;
            this.HomePositions[4, 1] = this.ellipse21;
            this.HomePositions[4, 2] = this.ellipse22;
            this.HomePositions[4, 3] = this.ellipse23;
            this.HomePositions[4, 4] = this.ellipse24;
            this.HomePositions[4, 5] = this.ellipse25;
            this.HomePositions[4, 6] = this.ellipse26;
            this.HomePositions[5, 2] = this.ellipse27;
            this.HomePositions[5, 3] = this.ellipse28;
            this.HomePositions[5, 4] = this.ellipse29;
            this.HomePositions[6, 2] = this.ellipse30;
            this.HomePositions[6, 3] = this.ellipse31;
            this.HomePositions[6, 4] = this.ellipse32;
        }

        /// <summary>
        /// Initialized the Marble Positions (Essentially the Y column and X Row)
        /// </summary>
        private void InitializeMarblePositions()
        {
            // Clears all 49 cells first, so a reset drops moved marbles from the cells they ended
            // in.
            for (int Row = 0; Row < 7; Row++)
            {
                for (int Col = 0; Col < 7; Col++)
                {
                    this.MarblePositions[Row, Col] = null;
                }
            }
            // Each marble goes back to its starting cell; [3,3] is left null, so the centre starts
            // empty.
            this.MarblePositions[0, 2] = this.marble1;
            this.MarblePositions[0, 3] = this.marble2;
            this.MarblePositions[0, 4] = this.marble3;
            this.MarblePositions[1, 2] = this.marble4;
            this.MarblePositions[1, 3] = this.marble5;
            this.MarblePositions[1, 4] = this.marble6;
            this.MarblePositions[2, 0] = this.marble7;
            this.MarblePositions[2, 1] = this.marble8;
            this.MarblePositions[2, 2] = this.marble9;
            this.MarblePositions[2, 3] = this.marble10;
            this.MarblePositions[2, 4] = this.marble11;
            this.MarblePositions[2, 5] = this.marble12;
            this.MarblePositions[2, 6] = this.marble13;
            this.MarblePositions[3, 0] = this.marble14;
            this.MarblePositions[3, 1] = this.marble15;
            this.MarblePositions[3, 2] = this.marble16;
            this.MarblePositions[3, 4] = this.marble17;
            this.MarblePositions[3, 5] = this.marble18;
            this.MarblePositions[3, 6] = this.marble19;
            this.MarblePositions[4, 0] = this.marble20;
            this.MarblePositions[4, 1] = this.marble21;
            this.MarblePositions[4, 2] = this.marble22;
            this.MarblePositions[4, 3] = this.marble23;
            this.MarblePositions[4, 4] = this.marble24;
            this.MarblePositions[4, 5] = this.marble25;
            this.MarblePositions[4, 6] = this.marble26;
            this.MarblePositions[5, 2] = this.marble27;
            this.MarblePositions[5, 3] = this.marble28;
            this.MarblePositions[5, 4] = this.marble29;
            this.MarblePositions[6, 2] = this.marble30;
            this.MarblePositions[6, 3] = this.marble31;
            this.MarblePositions[6, 4] = this.marble32;
        }

        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            // The board reset runs before the count goes back to 32; the result text is hidden
            // inside InitializeBoard.
            InitializeBoard();
            this.ResetButton.Visibility = System.Windows.Visibility.Collapsed;
            MarbleCount = 32;
        }

        private void highLighter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The clicked highlighter's cell is the target hole, since highlighters share their
            // layout with the holes.
            Ellipse ClickedHighlighter = (Ellipse)sender;
            int EllipseRow = -1;
            int EllipseCol = -1;
            GetEllipsePosition(ClickedHighlighter, ref EllipseRow, ref EllipseCol, this.HighlighterPositions);
            // The selected marble's own orange mark is no target hole: a click on it makes no jump.
            if (this.MarblePositions[EllipseRow, EllipseCol] != null)
            {
                return;
            }
            // The Reset button stays visible from the first jump onward.
            this.ResetButton.Visibility = System.Windows.Visibility.Visible;
            // Must run before HideHighlighters below, because the mover is found through its
            // orange highlighter still being visible.
            Ellipse MarbleToMove = GetMarbleToMove(EllipseRow, EllipseCol);
            MoveMarbleToPosition(MarbleToMove, EllipseRow, EllipseCol);
            // One marble leaves the board per jump.
            MarbleCount -= 1;

            this.ResultBlock.Visibility = System.Windows.Visibility.Visible;
            this.ResultBlock.Text = String.Format("{0} remaining",MarbleCount);
            // Clears the target and origin highlights; the player selects a marble again for the
            // next jump.
            HideHighlighters();

            // The verdict replaces the remaining count only when no marble anywhere can jump.
            if (!HasMovesAvailable())
            {
                // Example: 4 or more marbles left give the first message, 3 the second, 2 the
                // third, and the last branch is reached at 1 or fewer.
                if (MarbleCount > 3)
                {
                    this.ResultBlock.Text = string.Format("{0} marbles?.. you can definitely do better.", MarbleCount);
                }
                else if (MarbleCount > 2)
                {
                    this.ResultBlock.Text = String.Format("{0} marbles remaining.. try harder.", MarbleCount);
                }
                else if (MarbleCount > 1)
                {
                    this.ResultBlock.Text = String.Format("{0} left; close, but there's still room for improvement.", MarbleCount);
                }
                else
                {
                    this.ResultBlock.Text = String.Format("Only {0} marble! you're GENIUS.", MarbleCount);
                }
            }
        }

        private bool HasMovesAvailable()
        {
            // Stops at the first marble with any legal jump, so the scan costs most when no move
            // is left and every cell is tested.
            bool moves = false;

            for (int Row = 0; Row < 7; Row++)
            {
                for (int Col = 0; Col < 7; Col++)
                {
                    // Skips [0,0], a corner with no hole, so that cell never holds a marble in
                    // MarblePositions.
                    if (!(Row == 0 & Col == 0))
                    {
                        if (this.MarblePositions[Row, Col] != null)
                        {
                            //check for a valid position to the bottom
                            if (IsValidPosition(Row, Col, Row + 2, Col))
                            {
                                moves = true;
                                // Ends only the column loop; the check after the inner loop ends
                                // the row loop.
                                break;
                            }
                            //check for a valid position to the right
                            if (IsValidPosition(Row, Col, Row, Col + 2))
                            {
                                moves = true;
                                break;
                            }
                            //check for a valid position to the top
                            if (IsValidPosition(Row, Col, Row - 2, Col))
                            {
                                moves = true;
                                break;
                            }
                            //check for a valid position to the left
                            if (IsValidPosition(Row, Col, Row, Col - 2))
                            {
                                moves = true;
                                break;
                            }
                        }
                    }
                }
                if (moves)
                {
                    break;
                }
            }
            // True as soon as one jump exists; false means the game is over.
            return moves;
        }

        /// <summary>
        /// Moves the marble from its current position to its indended position (row/col on the board matrix)
        /// Eliminates the marble between the current position and the indended position.
        /// </summary>
        /// <param name="MarbleToMove">Marble to Move</param>
        /// <param name="Row">New Row</param>
        /// <param name="Col">New Col</param>
        private void MoveMarbleToPosition(Ellipse MarbleToMove, int Row, int Col)
        {
            // The origin is looked up before the marble's cell is cleared, and is then needed to
            // find the jumped marble.
            int MarbleRow = -1;
            int MarbleCol = -1;
            GetEllipsePosition(MarbleToMove, ref MarbleRow, ref MarbleCol, this.MarblePositions);
            // Clearing the origin before filling the target keeps the marble in exactly one cell
            // of MarblePositions.
            this.MarblePositions[MarbleRow, MarbleCol] = null;

            this.MarblePositions[Row, Col] = MarbleToMove;

            // Moves the ellipse itself in the Grid, so the jump is not animated.
            MarbleToMove.SetValue(Grid.RowProperty, Row);
            MarbleToMove.SetValue(Grid.ColumnProperty, Col);

            // New position first, old second; the midpoint arithmetic gives the same cell either
            // way.
            EliminateMiddleMarble(Row, Col, MarbleRow, MarbleCol);
        }

        private void EliminateMiddleMarble(int NewRow, int NewCol, int OldRow, int OldCol)
        {
            // Assumes the two positions lie two cells apart on one row or column, as
            // IsValidPosition ensured when the target was lit.
            int RowToEliminate = -1;
            int ColToEliminate = -1;
            if (NewRow == OldRow)
            {
                // Example: new [3,3] and old [3,5] give 3 - (-2 / 2) = 4, the cell between.
                ColToEliminate = NewCol - ((NewCol - OldCol) / 2);
                RowToEliminate = NewRow;
            }
            if (NewCol == OldCol)
            {
                // Example: new [3,3] and old [1,3] give 3 - (2 / 2) = 2.
                RowToEliminate = NewRow - ((NewRow - OldRow) / 2);
                ColToEliminate = NewCol;
            }

            // The taken marble is parked at grid cell [0,0] and collapsed; InitializeMarbleUI
            // restores both on reset.
            this.MarblePositions[RowToEliminate, ColToEliminate].SetValue(Grid.RowProperty, 0);
            this.MarblePositions[RowToEliminate, ColToEliminate].SetValue(Grid.ColumnProperty, 0);
            this.MarblePositions[RowToEliminate, ColToEliminate].Visibility = System.Windows.Visibility.Collapsed;
            // Nulling the cell makes it an empty hole, so later jumps can land there.
            this.MarblePositions[RowToEliminate, ColToEliminate] = null;
        }

        /// <summary>
        /// Gets the marble to move
        /// </summary>
        private Ellipse GetMarbleToMove(int Row, int Col)
        {
            // The origin is the lit highlighter with a marble beneath it; lit targets are empty
            // holes, so only the orange selection matches.
            bool found = false;
            Ellipse MarbleToMove = new Ellipse();

            for (int tempRow = 0; tempRow < 7; tempRow++)
            {
                for (int tempCol = 0; tempCol < 7; tempCol++)
                {
                    if (this.HighlighterPositions[tempRow, tempCol] != null)
                    {
                        if (this.HighlighterPositions[tempRow, tempCol].Visibility == System.Windows.Visibility.Visible)
                        {
                            // Excludes the clicked target cell; the handler has already returned
                            // if that cell held a marble.
                            if (tempRow != Row | tempCol != Col)
                            {
                                if (MarblePositions[tempRow, tempCol] != null)
                                {
                                    MarbleToMove = MarblePositions[tempRow, tempCol];
                                    found = true;
                                    // Ends only the column loop; the flag test below ends the row
                                    // loop.
                                    break;
                                }
                            }
                        }
                    }
                }
                if (found)
                {
                    break;
                }
            }
            return MarbleToMove;
        }
    }
}
