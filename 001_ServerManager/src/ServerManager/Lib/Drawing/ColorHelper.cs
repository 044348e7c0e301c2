/*
 * Produces a different pseudo-random color on each call by seeding a new Random with a counter
 * that goes up every time, redrawing until the color is not too close to white.
 */
using System;

namespace ServerManager.Lib.Drawing
{
	public static class ColorHelper
	{
		#region Private Members

		private static int seed = 0;

		#endregion

		#region Public methods

		public static System.Drawing.Color Random
		{
			get
			{
				// Seeds 0, 1, 2 and on give the same color sequence on every run of the program.
				Random ran = new Random(seed++);
				int R = ran.Next(0, 255);
				int G = ran.Next(0, 255);
				int B = ran.Next(0, 255);
				// Each channel ranges 0 to 254; a draw is rejected only when all three exceed 200.
				while (R > 200 && G > 200 && B > 200)
				{
					R = ran.Next(0, 255);
					G = ran.Next(0, 255);
					B = ran.Next(0, 255);
				}
				return System.Drawing.Color.FromArgb(R, B, G);
			}
		}
		#endregion
	}
}
