/*
 * Pairs a cell's changed property name with the cell that raised it.
 */
namespace Vellebex.Maze
{
	using System;
	
	public class PropertyChangedByMapElementEventArgs : EventArgs
	{
		public string PropertyName { get; set; }
		
		public MapElement Element { get; set; }
	}
}
