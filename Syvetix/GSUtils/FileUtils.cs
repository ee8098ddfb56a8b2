using System.IO;
using System.Linq;

namespace Syvetix.GSUtils
{
	public class FileUtils
	{
		/// <summary>
		/// The name with the characters that a file name can't hold (on any system the suite runs
		/// on) replaced by '_'.
		/// </summary>
		public static string GetFileSafeName(string name)
		{
			char[] bad = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
			return new string((name ?? "").Select(c => bad.Contains(c) ? '_' : c).ToArray());
		}
	}
}
