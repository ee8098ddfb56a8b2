using System;

namespace Syvetix.GSUtils
{
	public class MathUtils
	{
		public static bool TryDecimal(string text, out decimal value)
		{
			return decimal.TryParse(text, out value);
		}

		/// <summary>
		/// Parses the date into value; text that is not a date leaves value as it was.
		/// </summary>
		public static bool TryDate(string text, ref DateTime value)
		{
			DateTime parsed;
			if (DateTime.TryParse(text, out parsed))
			{
				value = parsed;
				return true;
			}
			return false;
		}
	}
}
