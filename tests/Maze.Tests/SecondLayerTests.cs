/*
 * Runs UserDefined2 on the window thread with two pieces. It checks that only Piece1 raises
 * Succeed, that both pieces leave footprints on layer 2 and none on layer 1, and that closing the
 * layer closes its board.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Vellebex.Maze.Tests
{
    /// <summary>Job 7: a caller runs UserDefined2 on SAMPLE2.xml.</summary>
    public class SecondLayerTests : IDisposable
    {
        public void Dispose()
        {
            WindowThread.CloseAll();
        }

        [Fact]
        public void ThePieceOnAFinishSucceeds()
        {
            Helper.WaitMilliSecond = 20;
            // Recorder is static, so it is cleared before footprints are counted.
            Recorder.Clear();
            var succeeded = new List<string>();
            var layer = WindowThread.Invoke(() => new UserDefined2());
            layer.Succeed += (sender, e) => succeeded.Add(e.Item.Name);

            // Execute runs through Invoke and has returned before the asserts below read its
            // results.
            WindowThread.Invoke(() => layer.Execute(
                new Character { Name = "Piece1", Color = ColorOptions.Red },
                new Character { Name = "Piece2", Color = ColorOptions.Blue }));

            Assert.Equal(new[] { "Piece1" }, succeeded);
            Assert.Equal(new[] { "Piece1", "Piece2" }, Recorder.ItemsByFootPrint(2).Select(r => r.Character.Name).Distinct());
            Assert.Empty(Recorder.ItemsByFootPrint(1));

            WindowThread.Invoke(() => layer.Close());
            Assert.Empty(WindowThread.OpenForms().OfType<Viewer>());
        }
    }
}
