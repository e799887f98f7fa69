/*
 * Signed degree offsets on the DirectionOptions scale: Up 90 plus Left 90 gives 180, the Left
 * direction.
 */
namespace Vellebex.Maze
{
	public enum TurnOptions
	{
		Right = -90,

		Left	= 90,
	}
}
