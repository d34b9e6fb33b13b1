/// <summary>
/// Constant company name and .NET version string for version information.
/// </summary>
internal static class NVersionInfo
{
	public const string Company = "Briradex";
	public const string DotNetVersion = "4.2";
}
