/*
 * Each test drives the app through Program.Deliver on the one shared dispatcher, then pumps that
 * dispatcher with Run until a condition holds or a time limit passes. The state of the board is
 * read back from where the tiles stand: a tile's cell is its offset from (205, 75), divided by the
 * tile size. Most tests use the starting 2 x 2 board. On that board any shuffle can be solved by
 * moving the empty cell round the Ring. Each test gets its own App from the field initializer, and
 * Application.Current then points to it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using Xunit;

namespace puzzle.Tests
{
    /// <summary>
    /// Each test starts the app as stubs/Host does and acts through the host's input lines.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// The four cells of the 2 x 2 board as (column, row), in order round the board, so each
        /// cell is next to the cells before and after it.
        /// </summary>
        static readonly (int, int)[] Ring = { (0, 0), (1, 0), (1, 1), (0, 1) };
        readonly App app = Program.Start();

        /// <summary>
        /// Returns as soon as until is true or the time is up. A condition that is never reached
        /// therefore shows up in the assertion that follows, not as a hang.
        /// </summary>
        static void Run(Func<bool> until, double seconds = 5)
        {
            var clock = Stopwatch.StartNew();
            Deployment.Current.Dispatcher.Run(() => until() || clock.Elapsed.TotalSeconds > seconds);
        }

        string Type(string line)
        {
            string output = null;
            // Deliver runs on the dispatcher as it does in Main, so whatever it queues runs after
            // it. Run stops once output is set (to "" for a delivered action), and work still
            // queued, such as the sound's later Paused, may not have run yet.
            Deployment.Current.Dispatcher.BeginInvoke(() => output = Program.Deliver(app, line));
            Run(() => output != null);
            return output;
        }

        /// <summary>
        /// Looks the name up in the Page's name table, so it finds an element even when it is
        /// hidden or sits in a closed popup, which Type cannot reach.
        /// </summary>
        T Named<T>(string name) => (T)((Page)app.RootVisual).FindName(name);

        /// <summary>
        /// Tiles are the buttons without a Name. Only reachable ones count, so tiles of a hidden
        /// board are left out, and they come in tree order.
        /// </summary>
        Button[] Tiles => app.RootVisual.Reachable().OfType<Button>().Where(b => b.Name == null).ToArray();

        /// <summary>
        /// An ImageBrush prints its image's URI, so this is true when a visible rectangle is filled
        /// with won.png.
        /// </summary>
        bool Won => app.RootVisual.Reachable().OfType<Rectangle>().Any(r => r.Fill.ToString() == "won.png");

        /// <summary>
        /// For example, Left 385 and Top 75 at size 180 give ((385 - 205) / 180, 0) = (1, 0).
        /// </summary>
        static (int, int) Cell(Button tile, int size) =>
            ((int)((double)tile.GetValue(Canvas.LeftProperty) - 205) / size, (int)((double)tile.GetValue(Canvas.TopProperty) - 75) / size);

        /// <summary>
        /// Tiles 1 to n*n - 1 alone are shown, size px square, each on its own cell of the board.
        /// </summary>
        void AssertBoard(int n, int size, double fontSize)
        {
            // Also checks the order: Reachable must list the tiles as "1", "2", … in that order.
            Assert.Equal(Enumerable.Range(1, n * n - 1).Select(i => i.ToString()), Tiles.Select(t => t.Content));
            Assert.All(Tiles, t => Assert.Equal((size, size, fontSize), (t.Width, t.Height, t.FontSize)));
            var cells = Tiles.Select(t => ((double)t.GetValue(Canvas.LeftProperty) - 205, (double)t.GetValue(Canvas.TopProperty) - 75)).ToList();
            Assert.Equal(cells.Count, cells.Distinct().Count());
            // There are n*n - 1 distinct cells, each a multiple of size inside the n*size square,
            // so exactly one cell stays empty.
            Assert.All(cells, c => Assert.True(c.Item1 % size == 0 && c.Item2 % size == 0 && c.Item1 >= 0 && c.Item2 >= 0 && c.Item1 < n * size && c.Item2 < n * size));
        }

        /// <summary>
        /// On 2 x 2 the empty cell only goes round, so sliding it one way passes every order a
        /// shuffle can give, the solved one too, within 12 slides.
        /// </summary>
        void Solve()
        {
            int slides = 0;
            do
            {
                // Clicking the tile one step further round the Ring slides it into the empty cell,
                // which moves the empty cell one step on. For example, with the empty cell at
                // Ring[2] = (1,1), the tile at (0,1) moves to (1,1) and the empty cell goes to
                // Ring[3].
                var tiles = Tiles.ToDictionary(t => Cell(t, 180));
                int empty = Array.FindIndex(Ring, c => !tiles.ContainsKey(c));
                Type("click " + tiles[Ring[(empty + 1) % 4]].Content);
            }
            while (++slides < 12 && !Tiles.All(t => Cell(t, 180) == Ring[new[] { 0, 1, 3 }[int.Parse((string)t.Content) - 1]]));
        }

        [Fact]
        public void StartShowsShuffled2x2BoardWithHelpOpenAndClockAtZero()
        {
            AssertBoard(2, 180, 50);
            Assert.True(Named<Popup>("helpc").IsOpen);
            Assert.Equal("00:00:00", Named<TextBlock>("clock1").Text);
        }

        [Fact]
        public void BoardSizePicksTileSizeAndShowsOnlyItsTiles()
        {
            // Index 2 is expected to give the 4 x 4 board with 90 px tiles.
            Type("select selectgame 2");
            AssertBoard(4, 90, 40);
        }

        [Fact]
        public void TileNextToEmptyCellSlidesWithSoundAndOtherTileStays()
        {
            var sound = Named<MediaElement>("mmove");
            // Waits until the play that AutoPlay starts on load has ended. A later Playing state
            // can then only come from a slide.
            Run(() => sound.CurrentState == MediaElementState.Paused);
            var tiles = Tiles.ToDictionary(t => Cell(t, 180));
            int empty = Array.FindIndex(Ring, c => !tiles.ContainsKey(c));
            Button across = tiles[Ring[(empty + 2) % 4]], next = tiles[Ring[(empty + 1) % 4]];

            Type("click " + across.Content);
            // The tile across from the empty cell is not next to it, so it stays put and no sound
            // starts.
            Assert.Equal(Ring[(empty + 2) % 4], Cell(across, 180));
            Assert.Equal(MediaElementState.Paused, sound.CurrentState);

            Type("click " + next.Content);
            Assert.Equal(Ring[empty], Cell(next, 180));
            // Playing is still seen because Type returns before the stub's queued Paused runs.
            Assert.Equal(MediaElementState.Playing, sound.CurrentState);
        }

        [Fact]
        public void SolvedBoardShowsWonMessageAndStopsClock()
        {
            Solve();
            Run(() => Won);
            Assert.True(Won);
            string stopped = Named<TextBlock>("clock1").Text;
            // Pumps for 1.5 s with nothing to stop it early, so a clock that was still running
            // would tick at least once.
            Run(() => false, 1.5);
            Assert.Equal(stopped, Named<TextBlock>("clock1").Text);
        }

        [Fact]
        public void ClockCountsSeconds()
        {
            var clock = Stopwatch.StartNew();
            Type("click ngame");
            Run(() => Named<TextBlock>("clock1").Text != "00:00:00");
            // The first change after a new game must be exactly one second, and at least a real
            // second must have passed.
            Assert.Equal("00:00:01", Named<TextBlock>("clock1").Text);
            Assert.True(clock.Elapsed.TotalSeconds >= 1);
        }

        [Fact]
        public void NewGameHidesWonMessageResetsClockAndGrowsOnHover()
        {
            var ngame = Named<Rectangle>("ngame");
            Type("enter ngame");
            Assert.Equal((152.0, 42.0), (ngame.Width, ngame.Height));
            Type("leave ngame");
            Assert.Equal((150.0, 40.0), (ngame.Width, ngame.Height));

            // Lets the clock leave zero first, so the reset to 00:00:00 can be told apart from the
            // start.
            Run(() => Named<TextBlock>("clock1").Text != "00:00:00");
            Solve();
            Run(() => Won);
            Assert.True(Won);
            Type("click ngame");
            Assert.False(Won);
            Assert.Equal("00:00:00", Named<TextBlock>("clock1").Text);
        }

        [Fact]
        public void MuteTogglesSoundAndIconAlsoAfterHelpTurnedSoundOn()
        {
            var sound = Named<MediaElement>("mmove");
            var mute = Named<Rectangle>("mutebtn");
            Type("click mutebtn");
            Assert.Equal((true, "mute.png"), (sound.IsMuted, mute.Fill.ToString()));
            Type("click mutebtn");
            Assert.Equal((false, "unmute.png"), (sound.IsMuted, mute.Fill.ToString()));

            Type("click mutebtn");
            Type("click hbtn");
            // After the help button the sound is on and the icon matches it, and the next click
            // mutes again, so the toggle follows the current state.
            Assert.Equal((false, "unmute.png"), (sound.IsMuted, mute.Fill.ToString()));
            Type("click mutebtn");
            Assert.Equal((true, "mute.png"), (sound.IsMuted, mute.Fill.ToString()));
        }

        [Fact]
        public void HelpOpensAndItsButtonClosesItAndStartsNewGame()
        {
            Run(() => Named<TextBlock>("clock1").Text != "00:00:00");
            Type("click hbtn");
            Assert.False(Named<Popup>("helpc").IsOpen);
            Assert.Equal("00:00:00", Named<TextBlock>("clock1").Text);

            Type("click helpbtn");
            Assert.True(Named<Popup>("helpc").IsOpen);
        }

        [Fact]
        public void UnhandledErrorIsReportedToPage()
        {
            // Without won.png the app's image read throws on the dispatcher. The stub's
            // HtmlPage.Window.Eval writes any script to standard error, which is redirected here
            // to page.
            string won = System.IO.Path.Combine(AppContext.BaseDirectory, "won.png");
            var page = new StringWriter();
            Console.SetError(page);
            File.Move(won, won + ".away");
            try
            {
                Program.Start();
                Run(() => page.ToString() != "");
            }
            finally
            {
                // Puts the file back even when the run fails, so other tests still find won.png.
                File.Move(won + ".away", won);
            }
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight 2 Application Could not find file", page.ToString());
        }
    }
}
