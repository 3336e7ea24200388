/*
 * Compile-time build metadata (commit identifiers, tag data and release flags) for other code to
 * read.
 */
namespace Torveria
{
	public static class BuildInfo
	{
		public const int BuildNumber = 227;
		public const string Hash = "2926f6f81e1fa9e5f6fc5c45bb69c4758b738d1f";
		/// <summary>
		/// Holds the first nine characters of Hash, so update both together.
		/// </summary>
		public const string HashShort = "2926f6f81";
		public const string TimeStamp = "2026-03-23";
		public const string Tag = "1.4.0";
		public const string AnnotatedTag = "1.4.0";
		public const int CommitsSinceTag = 26;
		public const int CommitsSinceAnnotatedTag = 26;
		public const int SteamAppid = 0;
		public const bool IsDemo = false;
		public const bool IsRelease = true;
	}
}
