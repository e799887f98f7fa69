/*
 * Writes two small map files to temporary paths. It checks how MapXMLLoader reads them, how
 * MapControl switches to another file, and how the static Recorder numbers and filters records.
 * The first file lists its cells out of order, has a non-number Data1 and missing fields, and
 * holds two starts whose names and sounds differ. That way sorting and defaults show in the
 * results.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Vellebex.Maze.Tests
{
    /// <summary>Job 10: the map file, MapControl and the Recorder.</summary>
    public class MapTests : IDisposable
    {
        /// <summary>
        /// {0} is the start's name and {1} is its Sound text; every other field is fixed.
        /// </summary>
        private const string Start = "<Start><Name>{0}</Name><X>1</X><Y>2</Y><Color>blue</Color><Shape>Ball</Shape><Size>3</Size><Weight>2</Weight><Sound>{1}</Sound>"
            + "<Dummy1>0</Dummy1><Dummy2>0</Dummy2><Trace>true</Trace><Pocket1>4</Pocket1><Pocket2>0</Pocket2><Pocket3>0</Pocket3><Pocket4>0</Pocket4><Pocket5>0</Pocket5></Start>";

        private readonly string _First = Path.GetTempFileName();
        private readonly string _Second = Path.GetTempFileName();

        public MapTests()
        {
            File.WriteAllText(_First, "<Map><Cell><X>2</X><Y>1</Y><Enabled>true</Enabled><Data1>x</Data1></Cell>"
                + "<Cell><X>0</X><Y>2</Y><Enabled>false</Enabled><Puddle>3</Puddle></Cell>"
                + "<Cell><X>0</X><Y>1</Y><Enabled>true</Enabled><Data2>5</Data2></Cell>"
                + string.Format(Start, "B", "") + string.Format(Start, "A", "Dx") + "</Map>");
            File.WriteAllText(_Second, "<Map><Cell><X>7</X><Y>7</Y><Enabled>true</Enabled></Cell>" + string.Format(Start, "C", "E") + "</Map>");
        }

        public void Dispose()
        {
            File.Delete(_First);
            File.Delete(_Second);
        }

        [Fact]
        public void TheLoaderSortsAndFillsDefaults()
        {
            var loader = new MapXMLLoader(_First);
            // Cells come back ordered by X and then Y, and a missing field or the non-number Data1
            // x reads as 0.
            Assert.Equal(new[] { "0,1,True,0,5,0", "0,2,False,0,0,3", "2,1,True,0,0,0" },
                loader.ItemsByMapElement().Select(c => string.Join(",", c.X, c.Y, c.Enabled, c.Data1, c.Data2, c.Puddle)));

            var starts = loader.ItemsByStartPosition().ToList();
            Assert.Equal(new[] { "A", "B" }, starts.Select(s => s.Name));
            // Sound takes the first character of its text, so Dx gives D, and an empty Sound gives
            // '\n'.
            Assert.Equal(new[] { 'D', '\n' }, starts.Select(s => s.Sound));
            Assert.Equal(new object[] { ColorOptions.Blue, ShapeOptions.Ball, true, 4 }, new object[] { starts[0].Color, starts[0].Shape, starts[0].Trace, starts[0].Pocket1 });

            // A missing file gives an empty list rather than an exception.
            Assert.Empty(new MapXMLLoader(_First + ".missing").ItemsByMapElement());
        }

        [Fact]
        public void SettingFileNameLoadsThatMap()
        {
            var map = new MapControl(_First);
            // Setting FileName replaces both the cells and the starts; nothing from the first file
            // remains.
            map.FileName = _Second;
            Assert.Equal(new[] { "7,7" }, map.Source.Select(c => c.X + "," + c.Y));
            Assert.Equal("7,7", string.Join(",", map.Find(c => c.Enabled).Select(c => c.X + "," + c.Y)));
            Assert.Equal(new[] { "C" }, map.ItemsByStartPosition().Select(s => s.Name));
        }

        [Fact]
        public void TheRecorderNumbersKeepsAndFiltersRecords()
        {
            var piece = new Character { Name = "P" };
            // Recorder is static and shared across tests, so it is cleared first.
            Recorder.Clear();
            Recorder.Add(new Record(1, piece, "X"));
            Recorder.Ignore = true;
            // This one is added while Ignore is on, so it is dropped and takes no number; the four
            // kept records are numbered 1 to 4.
            Recorder.Add(new Record(1, piece, "Y"));
            Recorder.Ignore = false;
            Recorder.Add(new Record(1, piece, "Color"));
            Recorder.Add(new Record(2, piece, "Y"));
            Recorder.Add(new Record(1, piece, "Y"));

            Assert.Equal(new[] { 1, 2, 3, 4 }, Recorder.ItemsByRecord().Select(r => r.SEQ));
            // Layer 1's footprints keep only the X and Y records and leave out the Color record,
            // number 2. The layer 2 record appears only under layer 2.
            Assert.Equal(new[] { "1 X", "4 Y" }, Recorder.ItemsByFootPrint(1).Select(r => r.SEQ + " " + r.PropertyName));
            Assert.Equal(new[] { 3 }, Recorder.ItemsByFootPrint(2).Select(r => r.SEQ));
        }
    }
}
