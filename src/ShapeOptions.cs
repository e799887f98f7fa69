/*
 * Four shape kinds, numbered implicitly zero through three in declaration order.
 */
namespace Vellebex.Maze
{
	public enum ShapeOptions
	{
		Dice,

		Ball,

		Character,

		Beverage
	}
}
