/*
 * Runs a sliding-tile puzzle on a canvas. A combo box picks a board from 2×2 to 6×6,
 * intialise_tiles sizes and shows the numbered buttons that board needs, and newgame shuffles the
 * shared sol grid through randomtiles and places each button at its cell. A click moves a tile
 * into a neighbouring blank cell, updating sol and the button's position together, then starts a
 * one-shot 200 ms timer whose tick checks sol for solved order and stops the elapsed-time clock.
 * The loop counters i, j and k are fields shared by these methods, so one must not call another
 * from inside its loops.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;


namespace puzzle
{
    public partial class Page : UserControl
    {
        /// <summary>
        /// nof_tiles is the number of numbered tiles, one less than mtype squared; tot_tiles is the
        /// most any board needs, which is 6×6 minus the blank.
        /// </summary>
        int i, j, k, nof_tiles, tot_tiles;
        /// <summary>
        /// bleft and btop are the canvas position of the board's top-left corner in pixels; mtype
        /// is the board's side length in cells.
        /// </summary>
        int bleft, btop, mtype;
        /// <summary>
        /// bsize is the cell size in pixels. ci/cj track the blank while shuffling and ti/tj the
        /// clicked tile's cell. wflag 0 means a move happened (Page_Click) or the board is solved
        /// (ptime_Tick). mflag 1 means sound is muted.
        /// </summary>
        int cnt, val, mflag, bsize, wflag, ti, tj, ci, cj;
        /// <summary>
        /// but[n - 1] shows tile number n, so its Content always reads n.
        /// </summary>
        Button[] but;
        int[] oflag;
        /// <summary>
        /// sol[row, column] holds the tile number at each cell, with 0 marking the blank; only the
        /// top-left mtype×mtype part is used.
        /// </summary>
        int[,] sol;
        System.Random rnd;
        DispatcherTimer ptime;
        DispatcherTimer clk;
        Rectangle wonmsg;
        TimeSpan curtime;
        ImageBrush img;

        public Page()
        {
            InitializeComponent();
            mflag = 0;
            ptime = new DispatcherTimer();
            ptime.Interval = TimeSpan.FromMilliseconds(200);
            ptime.Tick += new EventHandler(ptime_Tick);
            clk = new DispatcherTimer();
            clk.Interval = TimeSpan.FromSeconds(1);
            clk.Tick += new EventHandler(clk_Tick);
            tot_tiles = 35;
            nof_tiles = 3;
            btop = 75; bleft = 205;
            but = new Button[tot_tiles];
            oflag = new int[tot_tiles];
            sol = new int[6, 6];
            rnd = new Random();
            rnd.Next(1, 4);
            for (i = 0; i < tot_tiles; i++)
            {
                but[i] = new Button();
                but[i].Background = new SolidColorBrush(Colors.Magenta);
                but[i].Foreground = new SolidColorBrush(Colors.Brown);
                but[i].Visibility = Visibility.Collapsed;
                but[i].Click += new RoutedEventHandler(Page_Click);
                but[i].Content = (i + 1).ToString();
                // Every button is created once here and reused; each board only changes which
                // buttons are visible and how large they are.
                LayoutRoot.Children.Add(but[i]);
            }
            img = new ImageBrush();
            img.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("won.png", UriKind.Relative)); wonmsg = new Rectangle();
            wonmsg.Height = 40.0;
            wonmsg.Width = 150.0;
            wonmsg.Fill = img;
            wonmsg.SetValue(Canvas.TopProperty, 360.0);
            wonmsg.SetValue(Canvas.LeftProperty, 20.0);
            wonmsg.Visibility = Visibility.Collapsed;
            LayoutRoot.Children.Add(wonmsg);
            // The handler is attached before SelectedIndex is set, so a selection change raised by
            // that assignment reaches it and starts the first game.
            selectgame.SelectionChanged += new SelectionChangedEventHandler(selectgame_SelectionChanged);
            selectgame.SelectedIndex = 0;
            helpc.IsOpen = true;
        }

        /// <summary>
        /// Stops itself first, so each click gives a single check. Cells are read row by row and
        /// must hold 1, 2, 3… in order; once cnt passes nof_tiles, the last cell, which must then
        /// be the blank, is skipped. For a 2×2 board the expected grid is 1 2 / 3 0.
        /// </summary>
        private void ptime_Tick(object sender, EventArgs e)
        {
            ptime.Stop();
            wflag = 0;
            cnt = 1;
            for (i = 0; i < mtype; i++)
            {
                for (j = 0; j < mtype; j++)
                {
                    if (cnt == nof_tiles + 1)
                    {
                        break;
                    }
                    if (sol[i, j] != cnt)
                        wflag = 1;
                    cnt++;
                }
            }
            if (wflag == 0)
            {
                clk.Stop();
                wonmsg.Visibility = Visibility.Visible;
            }
        }

        private void clk_Tick(object sender, EventArgs e)
        {
            // One second is added per tick; after 65 ticks the format gives 00:01:05.
            curtime = curtime.Add(new TimeSpan(0, 0, 1));
            clock1.Text = string.Format("{0:00}:{1:00}:{2:00}", curtime.Hours, curtime.Minutes, curtime.Seconds);
        }

        /// <summary>
        /// Lays the tiles out solved in row order with the blank in the bottom-right cell, then
        /// makes 100 random moves of the blank. Every move swaps the blank with a neighbour, as a
        /// player would, so the shuffled board can always be solved.
        /// </summary>
        private void randomtiles()
        {
            cnt = 1;
            for (i = 0; i < mtype; i++)
            {
                for (j = 0; j < mtype; j++)
                {
                    // Reaching this point means every tile is placed, and the current cell, the
                    // last of the grid, becomes the blank; the break leaves only the inner loop.
                    if (cnt == nof_tiles + 1)
                    {
                        sol[i, j] = 0;
                        break;
                    }
                    sol[i, j] = cnt;
                    cnt++;
                }
            }
            ci = mtype - 1;
            cj = ci;
            for (k = 0; k < 100; k++)
                while (true)
                {
                    // A value of 1 moves the blank up, 3 down, 2 right and 4 left, each by pulling
                    // the neighbouring tile into the blank.
                    val = rnd.Next(1, 5);
                    if (val == 1)
                    {
                        if (ci - 1 >= 0)
                        {
                            sol[ci, cj] = sol[ci - 1, cj];
                            sol[ci - 1, cj] = 0;
                            ci--;
                            break;
                        }
                    }
                    if (val == 3)
                    {
                        if (ci + 1 < mtype)
                        {
                            sol[ci, cj] = sol[ci + 1, cj];
                            sol[ci + 1, cj] = 0;
                            ci++;
                            break;
                        }
                    }
                    if (val == 2)
                    {
                        if (cj + 1 < mtype)
                        {
                            sol[ci, cj] = sol[ci, cj + 1];
                            sol[ci, cj + 1] = 0;
                            cj++;
                            break;
                        }
                    }
                    if (val == 4)
                    {
                        if (cj - 1 >= 0)
                        {
                            sol[ci, cj] = sol[ci, cj - 1];
                            sol[ci, cj - 1] = 0;
                            cj--;
                            break;
                        }
                    }
                }
        }

        /// <summary>
        /// Hides the win image, resets the clock to 00:00:00, shuffles sol, then positions each
        /// button from its cell: left = bleft + column × bsize and top = btop + row × bsize. The
        /// blank cell is skipped because no button stands for 0.
        /// </summary>
        private void newgame()
        {

            wonmsg.Visibility = Visibility.Collapsed;
            curtime = TimeSpan.Zero;
            clock1.Text = string.Format("{0:00}:{1:00}:{2:00}", curtime.Hours, curtime.Minutes, curtime.Seconds);
            clk.Start();
            clk.Start();
            randomtiles();
            for (i = 0; i < mtype; i++)
            {
                for (j = 0; j < mtype; j++)
                {
                    if (sol[i, j] != 0)
                    {
                        // For example, on a 3×3 board tile 5 at row 1, column 2 goes to left 205 +
                        // 2×120 = 445 and top 75 + 1×120 = 195.
                        but[sol[i, j] - 1].SetValue(Canvas.LeftProperty, (double)(bleft + j * bsize));
                        but[sol[i, j] - 1].SetValue(Canvas.TopProperty, (double)(btop + i * bsize));
                    }
                }
            }
        }

        /// <summary>
        /// Each choice sets the side length, the tile count, a font size, and a cell size that
        /// keeps the board 360 pixels wide (2×180, 3×120, 4×90, 5×72, 6×60). Any other index keeps
        /// the previous settings and just starts a new game.
        /// </summary>
        private void selectgame_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as ComboBox).SelectedIndex == 0)
            {
                mtype = 2;
                nof_tiles = 3;
                intialise_tiles(180, 50);
            }
            if ((sender as ComboBox).SelectedIndex == 1)
            {
                mtype = 3;
                nof_tiles = 8;
                intialise_tiles(120, 45);
            }
            if ((sender as ComboBox).SelectedIndex == 2)
            {
                mtype = 4;
                nof_tiles = 15;
                intialise_tiles(90, 40);
            }
            if ((sender as ComboBox).SelectedIndex == 3)
            {
                mtype = 5;
                nof_tiles = 24;
                intialise_tiles(72, 35);
            }
            if ((sender as ComboBox).SelectedIndex == 4)
            {
                mtype = 6;
                nof_tiles = 35;
                intialise_tiles(60, 30);
            }

            newgame();
        }

        /// <summary>
        /// hw is the square button size and s its font size; buttons 0 to nof_tiles - 1 are shown
        /// and the rest are collapsed.
        /// </summary>
        private void intialise_tiles(int hw, int s)
        {
            bsize = hw;
            for (j = 0; j < nof_tiles; j++)
            {
                if (nof_tiles == 3)
                    i = 0;
                but[j].Visibility = Visibility.Visible;
                but[j].Height = hw;
                but[j].Width = hw;
                but[j].FontSize = s;
            }
            // After the first loop j equals nof_tiles, so hiding starts at the first unused
            // button.
            for (k = j; k < tot_tiles; k++)
            {
                but[k].Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Recovers the clicked tile's cell from its canvas position; for example, left 445 with
        /// bleft 205 and bsize 120 gives column (445 - 205) / 120 = 2. It then looks up, down, left
        /// and right for the blank. The while loop runs once and exists so the first match can
        /// break out. Only one neighbour can be blank, and a tile with no blank neighbour stays put
        /// with wflag still 1.
        /// </summary>
        private void Page_Click(object sender, RoutedEventArgs e)
        {
            tj = (int)(((double)((sender as Button).GetValue(Canvas.LeftProperty)) - bleft) / bsize);
            ti = (int)(((double)((sender as Button).GetValue(Canvas.TopProperty)) - btop) / bsize);
            wflag = 1;
            while (true)
            {
                if (ti - 1 >= 0)
                {
                    if (sol[ti - 1, tj] == 0)
                    {
                        sol[ti - 1, tj] = sol[ti, tj];
                        sol[ti, tj] = 0;
                        wflag = 0;
                        (sender as Button).SetValue(Canvas.TopProperty, (double)(btop + (ti - 1) * bsize));
                        break;
                    }
                }
                if (ti + 1 < mtype)
                {
                    if (sol[ti + 1, tj] == 0)
                    {
                        sol[ti + 1, tj] = sol[ti, tj];
                        sol[ti, tj] = 0;
                        wflag = 0;
                        (sender as Button).SetValue(Canvas.TopProperty, (double)(btop + (ti + 1) * bsize));
                        break;
                    }
                }
                if (tj - 1 >= 0)
                {
                    if (sol[ti, tj - 1] == 0)
                    {
                        sol[ti, tj - 1] = sol[ti, tj];
                        sol[ti, tj] = 0;
                        wflag = 0;
                        (sender as Button).SetValue(Canvas.LeftProperty, (double)(bleft + (tj - 1) * bsize));
                        break;
                    }
                }
                if (tj + 1 < mtype)
                {
                    if (sol[ti, tj + 1] == 0)
                    {
                        sol[ti, tj + 1] = sol[ti, tj];
                        sol[ti, tj] = 0;
                        wflag = 0;
                        (sender as Button).SetValue(Canvas.LeftProperty, (double)(bleft + (tj + 1) * bsize));
                        break;
                    }
                }
                break;
            }
            // The move sound is rewound and played only after a real move, and only when the media
            // element reports Paused.
            if (wflag == 0)
            {
                if (mmove.CurrentState == System.Windows.Media.MediaElementState.Paused)
                {
                    mmove.Position = TimeSpan.Zero;
                    mmove.Play();
                }
            }
            // The win check runs after every click, whether or not a tile moved, once the 200 ms
            // interval passes.
            ptime.Start();
        }

        /// <summary>
        /// Grows the hovered new-game rectangle by 2 pixels in each direction; MouseLeave takes the
        /// same amount back.
        /// </summary>
        private void ngame_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Rectangle).Width = (sender as Rectangle).Width + 2.0;
            (sender as Rectangle).Height = (sender as Rectangle).Height + 2.0;
        }

        private void ngame_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Rectangle).Width = (sender as Rectangle).Width - 2.0;
            (sender as Rectangle).Height = (sender as Rectangle).Height - 2.0;
        }

        private void ngame_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            newgame();
        }

        /// <summary>
        /// Toggles mute: mflag records the state, and the button image and the media element's
        /// IsMuted are switched together.
        /// </summary>
        private void mutebtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (mflag == 0)
            {
                mflag = 1;
                img = new ImageBrush();
                img.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("mute.png", UriKind.Relative));
                mutebtn.Fill = img;
                mmove.IsMuted = true;
            }
            else
            {
                mflag = 0;
                img = new ImageBrush();
                img.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("unmute.png", UriKind.Relative));
                mutebtn.Fill = img;
                mmove.IsMuted = false;
            }
        }

        /// <summary>
        /// Setting mflag to 1 first means the toggle call below always lands on the unmuted state;
        /// a fresh game then starts with the clock reset.
        /// </summary>
        private void hbtn_Click(object sender, RoutedEventArgs e)
        {
            helpc.IsOpen = false;
            mflag = 1;
            mutebtn_MouseLeftButtonDown(null, null);
            newgame();
        }

        /// <summary>
        /// Reopens the help popup and leaves the running game and clock as they are.
        /// </summary>
        private void helpbtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            helpc.IsOpen = true;
        }

    }
}
