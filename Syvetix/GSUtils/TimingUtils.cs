using System;

namespace Syvetix.GSUtils
{
	/// <summary>
	/// The time left of a long task, from the time it took so far.
	/// </summary>
	public class TimingUtils
	{
		private static DateTime started = DateTime.Now;

		public static void StartTiming()
		{
			started = DateTime.Now;
		}

		/// <summary>
		/// "About m:ss remaining" when done of total is done, at the pace since StartTiming.
		/// </summary>
		public static string GetETAText(double done, double total)
		{
			if (done <= 0)
			{
				return "Estimating time remaining...";
			}
			double seconds = (DateTime.Now - started).TotalSeconds * (total - done) / done;
			int whole = (int)Math.Ceiling(seconds);
			return "About " + whole / 60 + ":" + (whole % 60).ToString("00") + " remaining.";
		}
	}
}
