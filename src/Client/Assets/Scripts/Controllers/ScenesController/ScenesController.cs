/// <summary>
/// Holds the scene names as static string properties, so scene-loading calls can pass Scenes.Home
/// instead of a literal string.
/// </summary>
public struct Scenes
{
	#region Methods

	public static string Loader { get { return "Loader"; } }

	public static string Title { get { return "Title"; } }

	public static string Home { get { return "Home"; } }

	public static string Gameplay { get { return "Gameplay"; } }

	public static string Dialogue { get { return "Dialogue"; } }

	public static string Trophies { get { return "Trophies"; } }
	#endregion
}
