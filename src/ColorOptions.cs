/*
 * Six named colors, numbered implicitly from zero in declaration order.
 */
namespace Vellebex.Maze
{
	public enum ColorOptions
	{
		Black,

		Gray,

		Blue,

		Green,

		Yellow,

		Red
	}
}
