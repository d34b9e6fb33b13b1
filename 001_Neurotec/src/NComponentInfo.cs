/// <summary>
/// Constant company, product name and version strings for this component.
/// </summary>
internal static class NComponentInfo
{
	public const string Company = "Briradex";
	public const string Name = "Briradex Licensing Tools";
	public const string Version = "4.2";
}
