/*
 * Writes a five-cell map to a temporary file for each test and puts a piece on (0, 1) with 10 in
 * Pocket1. The tests then drive the piece's moves, turns and item commands. They check its
 * position, direction and pockets, and the Data1 of the cell at (2, 1). Moves and the A commands
 * report through return codes that the tests pin down. Map change events are collected through
 * MapControl.PropertyChangedByMapElement.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Vellebex.Maze.Tests
{
    /// <summary>Job 9: a piece's commands on a small map of its own.</summary>
    public class CharacterTests : IDisposable
    {
        // (0,1) plain, (1,1) a puddle of 2, (2,1) a puddle of 1 holding items, (3,1) a wall, (2,2) plain.
        private const string SmallMap = @"<Map>
  <Cell><X>0</X><Y>1</Y><Enabled>true</Enabled></Cell>
  <Cell><X>1</X><Y>1</Y><Enabled>true</Enabled><Puddle>2</Puddle></Cell>
  <Cell><X>2</X><Y>1</Y><Enabled>true</Enabled><Data1>4</Data1><Data2>3</Data2><Puddle>1</Puddle></Cell>
  <Cell><X>3</X><Y>1</Y><Enabled>false</Enabled></Cell>
  <Cell><X>2</X><Y>2</Y><Enabled>true</Enabled></Cell>
</Map>";

        /// <summary>
        /// Each test instance gets its own temp file, written by the constructor and deleted by
        /// Dispose.
        /// </summary>
        private readonly string _File = Path.GetTempFileName();
        private readonly MapControl _Map;
        private readonly Character _Piece;

        public CharacterTests()
        {
            File.WriteAllText(_File, SmallMap);
            _Map = new MapControl(_File);
            // The map has to be loaded from the file before the piece is made on it.
            _Piece = new Character(_Map) { X = 0, Y = 1, Pocket1 = 10 };
        }

        public void Dispose()
        {
            File.Delete(_File);
        }

        [Fact]
        public void MovesStopAtWallsAndReportLeavingTheMap()
        {
            // Only the last step's puddle is paid.
            Assert.Equal(0, _Piece.Right(2));
            // Right(2) crosses (1, 1) with its puddle of 2 and stops on (2, 1) with its puddle of
            // 1, so Pocket1 goes from 10 to 9.
            Assert.Equal(new[] { 2, 1, 9 }, new[] { _Piece.X, _Piece.Y, _Piece.Pocket1 });

            // A wall at (3, 1) gives 1 and no cell at (2, 0) gives 2; in both cases the piece
            // stays put and pays nothing.
            Assert.Equal(1, _Piece.Right());
            Assert.Equal(2, _Piece.Up());
            Assert.Equal(new[] { 2, 1, 9 }, new[] { _Piece.X, _Piece.Y, _Piece.Pocket1 });

            Assert.Equal(0, _Piece.Down());
            Assert.Equal(new[] { 2, 2 }, new[] { _Piece.X, _Piece.Y });
        }

        [Fact]
        public void TurnsWrapAround()
        {
            // From the starting direction a right turn gives Down, and left turns then give Right
            // and Up.
            _Piece.Turn(TurnOptions.Right);
            Assert.Equal(DirectionOptions.Down, _Piece.Direction);
            _Piece.Turn(TurnOptions.Left);
            _Piece.Turn(TurnOptions.Left);
            Assert.Equal(DirectionOptions.Up, _Piece.Direction);
            _Piece.Direction = DirectionOptions.Down;
            _Piece.Turn(TurnOptions.Left);
            Assert.Equal(DirectionOptions.Right, _Piece.Direction);
        }

        [Fact]
        public void ItemsPassBetweenTheCellAndThePockets()
        {
            var cell = _Map.Source.Find(m => m.X == 2 && m.Y == 1);
            var changes = new List<string>();
            _Map.PropertyChangedByMapElement += (sender, e) => changes.Add(e.PropertyName + " " + e.Element.X + "," + e.Element.Y);
            _Piece.Right(2);
            // Pocket1 is emptied, so the pocket values asserted below come only from the Get
            // calls.
            _Piece.Pocket1 = 0;

            // Getting from the cell under the piece copies and leaves the cell as it is.
            Assert.Equal(0, _Piece.GetAutomatic());
            Assert.Equal(2, _Piece.Get(5));
            Assert.Equal(0, _Piece.Get(2));
            Assert.Equal(0, _Piece.Get("Pocket3", "Data2"));
            Assert.Equal(0, _Piece.Get("Pocket4", "Stop"));
            Assert.Equal(0, _Piece.Get("Pocket5", "Puddle"));
            Assert.Equal(4, _Piece.Get("index", "Data1"));
            Assert.Equal(3, _Piece.ReadData2());
            Assert.Equal(new[] { 4, 5, 3, 1, -1 }, new[] { _Piece.Pocket1, _Piece.Pocket2, _Piece.Pocket3, _Piece.Pocket4, _Piece.Pocket5 });
            Assert.Equal(new[] { 4, 3 }, new[] { cell.Data1, cell.Data2 });

            // Setting drops Pocket1 onto the cell: at most n, then the rest.
            _Piece.SetD(3);
            Assert.Equal(new[] { 1, 7 }, new[] { _Piece.Pocket1, cell.Data1 });
            _Piece.SetD();
            Assert.Equal(new[] { 0, 8 }, new[] { _Piece.Pocket1, cell.Data1 });

            // The A commands act on the cell above the coordinates given, (2, 2) here, and take from it.
            Assert.Equal(0, _Piece.GetA(5, 2, 2));
            Assert.Equal(new[] { 5, 3 }, new[] { _Piece.Pocket1, cell.Data1 });
            // Without an amount, GetA takes everything: 3 more, so Pocket1 goes from 5 to 8 and
            // the cell from 3 to 0.
            Assert.Equal(0, _Piece.GetA(2, 2));
            Assert.Equal(new[] { 8, 0 }, new[] { _Piece.Pocket1, cell.Data1 });
            Assert.Equal(1, _Piece.GetA(2, 2));
            // SetA(6) moves 6 of the 8, GetA(7) then fails on a cell holding 6, and SetA(2, 2)
            // moves the last 2, so the cell ends at 6 + 2 = 8.
            _Piece.SetA(6, 2, 2);
            Assert.Equal(new[] { 2, 6 }, new[] { _Piece.Pocket1, cell.Data1 });
            Assert.Equal(2, _Piece.GetA(7, 2, 2));
            _Piece.SetA(2, 2);
            Assert.Equal(new[] { 0, 8 }, new[] { _Piece.Pocket1, cell.Data1 });

            // All seven events raised during the test name Data1 on (2, 1).
            Assert.Equal(7, changes.Count);
            Assert.All(changes, c => Assert.Equal("Data1 2,1", c));
        }
    }
}
