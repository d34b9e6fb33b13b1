using System.IO;
using System.Text;

namespace Neurotec.Licensing.Domain.Misc
{
	/// <summary>
	/// Drops the characters the file system does not allow, e.g. a licence short name "A/B" gives the
	/// file name "AB".
	/// </summary>
	public static class PathValidation
	{
		public static string CleanPath(string path)
		{
			return Clean(path, Path.GetInvalidPathChars());
		}

		public static string CleanFileName(string fileName)
		{
			return Clean(fileName, Path.GetInvalidFileNameChars());
		}

		private static string Clean(string text, char[] invalid)
		{
			StringBuilder sb = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (System.Array.IndexOf(invalid, c) < 0)
					sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
