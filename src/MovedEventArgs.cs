/*
 * Carries the character's name and the cell coordinates it entered.
 */
namespace Vellebex.Maze
{
	using System;
	
	public class MovedEventArgs : EventArgs
	{
		public string Name { get; set; }
		
		public int X { get; set; }
		
		public int Y { get; set; }
	}
}
