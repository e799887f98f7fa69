/*
 * Drives the board window (Viewer) and the command window through the shared window thread,
 * checking where they open, what the board draws, and how they close and move. Piece positions
 * come from the Recorder's layer-1 footprints. Private state is reached by reflection: the board's
 * bitmap, UserDefined1's Piece slots and the protected mouse handlers. Every form is made and read
 * on the window thread, and Dispose closes them all so each test can expect exactly one Viewer.
 * Files the program reads are swapped in through ChangedFile and restored when its using block
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace Vellebex.Maze.Tests
{
    /// <summary>Jobs 1, 6 and 8: the board and command windows that UserDefined1 opens.</summary>
    public class BoardTests : IDisposable
    {
        /// <summary>
        /// Title of the command window; tests find that window by this exact text, and RunTests
        /// reads the run's commands from its first control.
        /// </summary>
        internal const string CommandWindow = "ピタゴラロジック「コマンド」";

        /// <summary>
        /// xUnit builds a new instance per test, so this runs before each one; the setting is
        /// static and stays set for every later test in the process.
        /// </summary>
        public BoardTests()
        {
            Helper.WaitMilliSecond = 20;
        }

        public void Dispose()
        {
            // Closes every form left open; later tests call Single on the open Viewers, which
            // throws if one from an earlier test is still there.
            WindowThread.CloseAll();
        }

        private static Point LastPlace(string name)
        {
            // Last throws if the name has no layer-1 footprint; the point is read from the
            // Character held by the newest matching record.
            var last = Recorder.ItemsByFootPrint(1).Last(r => r.Character.Name == name).Character;
            return new Point(last.X, last.Y);
        }

        /// <summary>The board's drawing buffer, which its window paints.</summary>
        private static Bitmap Picture(Viewer board)
        {
            // GetField returns null if the private field is missing, and the call on it then
            // throws, so the test fails rather than reading a blank picture.
            return (Bitmap)typeof(Viewer).GetField("_Image", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(board);
        }

        [Fact]
        public void TheBoardOpensWithEachPieceOnItsStart()
        {
            WindowThread.Invoke(() => new UserDefined1());
            var forms = WindowThread.OpenForms();
            var board = forms.OfType<Viewer>().Single();
            // The command window sits flush against the board's right edge.
            Assert.Equal(board.Right, forms.Single(f => f.Text == CommandWindow).Left);

            var starts = new MapXMLLoader("Resource/Map/BASE_MAP.xml").ItemsByStartPosition().ToList();
            // The loader returns starts sorted by name, so the pieces are checked in this order.
            Assert.Equal(new[] { "Piece1", "Piece2", "Piece3", "Piece4", "Piece5" }, starts.Select(s => s.Name));
            foreach (var start in starts)
            {
                Assert.Equal(new Point(start.X, start.Y), LastPlace(start.Name));
            }
        }

        [Fact]
        public void PracticeModeShowsItsCanvasAndPieceAndReadsTheDataFile()
        {
            // Leaves Piece2's start as the only one and renames it Piece999; the nested usings
            // restore data.csv first, then the map.
            using (ChangedFile.BaseMap(map =>
            {
                map.Descendants("Start").Where(s => (string)s.Element("Name") != "Piece2").Remove();
                map.Descendants("Start").Single().Element("Name").Value = "Piece999";
            }))
            using (ChangedFile.Write("Resource/Data/data.csv", "3,10,0,0,0,5,red,ball,2,c,true\n4,1,2\n999,7,0,0,0,0,red,ball,2,c,true\n"))
            {
                // Going by what slot 3 must hold, CSV columns are index, Pocket1 to Pocket5,
                // color, shape, size, sound and trace: 10 and 5 land in Pocket1 and Pocket5, and
                // sound c reads as 'C'.
                var logic = WindowThread.Invoke(() => new UserDefined1());
                var board = WindowThread.OpenForms().OfType<Viewer>().Single();
                // The practice piece is looked up as Piece_999, not under the map's name Piece999.
                Assert.Equal(new Point(0, 3), LastPlace("Piece_999"));

                // The practice canvas, then the practice piece drawn on (0, 3) with the shared picture.
                var image = Picture(board);
                // Both reads run on the window thread, which draws into the bitmap; the canvas
                // pixel is read before any Draw call, the piece pixel only after one.
                Assert.Equal(Color.FromArgb(0xe0, 0xf0, 0xf4), WindowThread.Invoke(() => image.GetPixel(5, 5)));
                Assert.Equal(Color.FromArgb(0xa0, 0x40, 0xc0), WindowThread.Invoke(() => { board.Draw(); return image.GetPixel(41, 147); }));

                // The Piece array is indexed by the CSV's first column, so it has at least 1000
                // slots. The short row for 4 and the row for 999 both leave Pocket1 at 0.
                var slots = (Character[])typeof(UserDefined1).GetField("Piece", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(logic);
                Assert.Equal(new object[] { 10, 5, ColorOptions.Red, ShapeOptions.Ball, 2, 'C', true },
                    new object[] { slots[3].Pocket1, slots[3].Pocket5, slots[3].Color, slots[3].Shape, slots[3].Size, slots[3].Sound, slots[3].Trace });
                Assert.Equal(0, slots[4].Pocket1);
                Assert.Equal(0, slots[999].Pocket1);
            }
        }

        [Fact]
        public void ACellChangedOnAnotherThreadRedrawsTheBoard()
        {
            // The map is made on the test thread while the Viewer is made and shown on the window
            // thread, so the Data1 change below comes from a thread other than the board's.
            var map = new MapControl("Resource/Map/BASE_MAP.xml");
            var board = WindowThread.Invoke(() =>
            {
                var viewer = new Viewer(map, new List<Character>(), 0, "ENJOY.gif");
                viewer.Show();
                return viewer;
            });
            map.Find(c => c.X == 1 && c.Y == 1).Single().Data1 = 3;

            // A cell holding items shows a tree.
            var image = Picture(board);
            // The pixel is read straight after the change with no wait, so the redraw must already
            // be done by then.
            Assert.Equal(Color.FromArgb(0x20, 0x60, 0x20), WindowThread.Invoke(() => image.GetPixel(76, 75)));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ClosingOneWindowDuringTheRunClosesTheOtherAndTheRunGoesOn(bool closeTheBoard)
        {
            WindowThread.Invoke(() => new StartForm().Show());
            var forms = WindowThread.OpenForms();
            // Each case closes one window itself and expects the other one to have closed with it.
            var first = closeTheBoard ? forms.OfType<Viewer>().Single() : forms.Single(f => f.Text == CommandWindow);
            WindowThread.Invoke(() => first.Close());
            Assert.DoesNotContain(WindowThread.OpenForms(), f => f is Viewer || f.Text == CommandWindow);
            // Ending also checks that the frames saved so far were joined into ENJOY.gif.
            Assert.Equal("ロジックが終了しました。", RunTests.Ending(WindowThread.WaitForMessageBox()));
        }

        [Fact]
        public void TheBoardFollowsTheMouse()
        {
            WindowThread.Invoke(() => new UserDefined1());
            var board = WindowThread.OpenForms().OfType<Viewer>().Single();
            var start = board.Location;
            WindowThread.Invoke(() =>
            {
                // Pressing at (10, 10) and then moving to (30, 25) with the left button held is a
                // drag of 20 right and 15 down.
                Raise(board, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                Raise(board, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 30, 25, 0));
            });
            Assert.Equal(new Point(start.X + 20, start.Y + 15), board.Location);
        }

        private static void Raise(Control control, string method, MouseEventArgs e)
        {
            // Invoking the MethodInfo taken from Control still dispatches virtually, so an
            // override in Viewer is the one that runs.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }
    }
}
