/*
 * Entry point: runs an Engine and disposes it when Run returns.
 */
using System;

namespace Limit
{
	public static class Program
	{
		[STAThread]
		static void Main()
		{
			using (var g = new Engine())
				g.Run();
		}
	}
}
