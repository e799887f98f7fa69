/*
 * Runs the shipped logic through StartForm and checks each way a run can end: its normal end, a
 * wall, leaving the map, EndProgram and an error. A run saves animation frames into Resource/Anim
 * and writes its commands to a log. The ending's message box, once answered, joins the frames into
 * ENJOY.gif. The constructor empties the frame folder so frame counts start from zero.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace Vellebex.Maze.Tests
{
    /// <summary>Jobs 2 to 5: StartForm runs UserDefined1.Execute to one of its endings.</summary>
    public class RunTests : IDisposable
    {
        /// <summary>
        /// An absolute path in the build output, the folder WindowThread makes current and where
        /// the program writes its frames.
        /// </summary>
        private static readonly string Anim = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resource/Anim");
        private static readonly string NewLine = Environment.NewLine;

        public RunTests()
        {
            foreach (var file in Directory.GetFiles(Anim))
            {
                File.Delete(file);
            }
        }

        public void Dispose()
        {
            WindowThread.CloseAll();
        }

        private static string[] Frames()
        {
            // Ordered by file name, and the last name is taken as the last frame.
            return Directory.GetFiles(Anim, "XXXX_*.gif").OrderBy(f => f).ToArray();
        }

        private static string Log()
        {
            // The log is read as code page 932, the Japanese Shift_JIS encoding.
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resource/LogicOutput/output_logic.txt"), Encoding.GetEncoding(932));
        }

        /// <summary>
        /// Answers the ending's message box and returns its text, once the frames saved so far are
        /// joined into ENJOY.gif and deleted.
        /// </summary>
        internal static string Ending(Form box)
        {
            // Counted before answering, because the frames are joined into the GIF and deleted
            // once the box is answered.
            var frames = Frames().Length;
            var text = WindowThread.Answer(box);
            var gif = Path.Combine(Anim, "ENJOY.gif");
            // Polls until no frame file is left and the GIF exists; WaitFor fails the test after
            // two minutes.
            WindowThread.WaitFor(() => Frames().Length == 0 && File.Exists(gif));
            using (var image = Image.FromFile(gif))
            {
                // The GIF must have one frame for each frame file counted.
                Assert.Equal(frames, image.GetFrameCount(FrameDimension.Time));
            }
            return text;
        }

        [Fact]
        public void TheShippedLogicRunsToItsEnd()
        {
            WindowThread.Invoke(() => new StartForm().Show());
            // The box appears once the run has finished, so the frames and the log read below are
            // complete.
            var box = WindowThread.WaitForMessageBox();

            // The last frame shows the last step: Piece5 (green) on (12, 11). Piece3's gray trace
            // dot stays on (2, 3).
            using (var last = new Bitmap(Frames().Last()))
            {
                Assert.Equal(Color.FromArgb(48, 160, 64), last.GetPixel(454, 435));
                Assert.Equal(Color.FromArgb(144, 144, 144), last.GetPixel(96, 157));
            }

            var commands = WindowThread.Invoke(() => WindowThread.OpenForms().Single(f => f.Text == BoardTests.CommandWindow).Controls[0].Text);
            // The log holds the command window's text plus one more new line.
            Assert.Equal(commands + NewLine, Log());
            Assert.Equal(131, Regex.Matches(commands, "※").Count);
            Assert.StartsWith("※ＳＥＴします。" + NewLine + "SET Piece5.X = 12" + NewLine, commands);
            Assert.EndsWith("※ＳＥＴします。" + NewLine + "SET Piece3.Y = 1" + NewLine + NewLine, commands);

            Assert.Equal("ロジックが終了しました。", Ending(box));
        }

        [Theory]
        [InlineData(false, "残念でした！")]
        [InlineData(true, "ピースが地図の外へ出ましたので、終了しました。")]
        public void AMapEndsTheRunAtPiece3sFirstMove(bool removeTheCell, string message)
        {
            // SET Piece3.X = 3 lands on (3, 1), a wall here; otherwise Left 2 leaves the map at (1, 1).
            using (ChangedFile.BaseMap(map =>
            {
                // With removeTheCell, the cell at (1, 1) is deleted; otherwise the cell at (3, 1)
                // is kept but disabled.
                var cell = map.Descendants("Cell").Single(c => (int)c.Element("X") == (removeTheCell ? 1 : 3) && (int)c.Element("Y") == 1);
                if (removeTheCell)
                {
                    cell.Remove();
                }
                else
                {
                    cell.Element("Enabled").Value = "false";
                }
            }))
            {
                WindowThread.Invoke(() => new StartForm().Show());
                Assert.Equal(message, Ending(WindowThread.WaitForMessageBox()));
                // Either way the run stops at its first command, and the log starts with it.
                Assert.StartsWith("※ＳＥＴします。" + NewLine + "SET Piece3.X = 3" + NewLine, Log());
            }
        }

        [Fact]
        public void EndProgramCongratulatesTheCaller()
        {
            var piece = WindowThread.Invoke(() =>
            {
                var map = new MapControl("Resource/Map/BASE_MAP.xml");
                var character = new Character(map) { Name = "Piece1" };
                // Subscribed before X and Y are set, so both changes reach the Recorder under the
                // map's layer.
                character.PropertyChanged += (sender, e) => Recorder.Add(new Record(map.Layer, character, e.PropertyName));
                new Viewer(map, new List<Character> { character }, 0, "ENJOY.gif").Show();
                character.X = 0;
                character.Y = 1;
                return character;
            });
            // Posted, not invoked, so the test thread stays free to find and answer the message
            // box that EndProgram leads to.
            WindowThread.Post(() => piece.EndProgram());
            Assert.Equal("成功おめでとう！", Ending(WindowThread.WaitForMessageBox()));
        }

        [Fact]
        public void AnErrorInTheRunIsShown()
        {
            // Without Piece3's start the run fails with a null reference.
            using (ChangedFile.BaseMap(map => map.Descendants("Start").Single(s => (string)s.Element("Name") == "Piece3").Remove()))
            {
                WindowThread.Invoke(() => new StartForm().Show());
                string none = null;
                // The expected text is taken from a real NullReferenceException, so it matches the
                // runtime's own wording in any language.
                var error = Assert.Throws<NullReferenceException>(() => none.Length);
                Assert.Equal(error.Message, WindowThread.Answer(WindowThread.WaitForMessageBox()));
            }
        }
    }
}
