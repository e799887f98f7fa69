/*
 * Carries the character's name and the blocked target coordinates.
 */
namespace Vellebex.Maze
{
	using System;
	
	public class NotMovedEventArgs : EventArgs
	{
		public string Name { get; set; }
		
		public int X { get; set; }
		
		public int Y { get; set; }
	}
}
