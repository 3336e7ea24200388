namespace Torveria.Platforms
{
	/// <summary>
	/// The platform the game runs on. The code creates one default instance itself.
	/// </summary>
	public class Platform
	{
		public static Platform Instance { get; } = new Platform();

		public PlatformStore CloudStore { get; } = new PlatformStore();
	}
}
