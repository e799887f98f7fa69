/*
 * Four directions valued as degrees, rising from Right through Up, Left and Down.
 */
namespace Vellebex.Maze
{
	public enum DirectionOptions
	{
		Right = 0,

		Up = 90,

		Left = 180,

		Down = 270
	}
}
