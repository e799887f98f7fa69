/*
 * Pairs a changed property name, or program marker, with its character.
 */
namespace Vellebex.Maze
{
	using System;
	
	public class PropertyChangedByCharacterElementEventArgs : EventArgs
	{
		public string PropertyName { get; set; }
		
		public CharacterElement Element { get; set; }
	}
}
