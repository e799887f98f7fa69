/*
 * Busy-waits by polling DateTime.Now for 1 to 1000 milliseconds and throws for other values;
 * WaitMilliSecond is a shared setting that Wait does not read.
 */
namespace Vellebex.Maze
{
	using System;
	
	public static class Helper
	{
		public static void Wait(int millisecond)
		{
			if(millisecond <= 0 || millisecond > 1000)
			{
				throw new ArgumentOutOfRangeException();
			}
			DateTime now = DateTime.Now;
			long elapsedTicks;
			do
			{
				elapsedTicks = DateTime.Now.Ticks - now.Ticks;
			}
			while (elapsedTicks < TimeSpan.TicksPerMillisecond*millisecond); 
		}

		public static int WaitMilliSecond { get; set; }
	}
}
