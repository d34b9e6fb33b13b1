using System;
using System.Reflection;

[assembly: AssemblyCompany(NComponentInfo.Company)]
[assembly: AssemblyTitle(NAssemblyInfo.TitleBase + NAssemblyInfo.Variant)]
[assembly: AssemblyDescription(NComponentInfo.Name + " version " + NComponentInfo.Version + NAssemblyInfo.Variant)]
[assembly: AssemblyConfiguration(NComponentInfo.Name + " version " + NComponentInfo.Version + NAssemblyInfo.Variant)]
[assembly: AssemblyProduct(NComponentInfo.Name + " version " + NComponentInfo.Version)]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion(NComponentInfo.Version + "." + NAssemblyInfo.VersionBuildRevision)]
[assembly: AssemblyFileVersion(NComponentInfo.Version + "." + NAssemblyInfo.VersionBuildRevision)]

/// <summary>
/// Defines information for Briradex .NET assemblies.
/// </summary>
internal static class NAssemblyInfo
{
    public const string TitleBase = "Briradex License Manager"; // product with optional remark
    public const string Variant = null; // empty string or remark
    public const string VersionBuildRevision = "0.0"; // build and revision fields used on both file version and assembly version fields
    public const string CopyrightYears = "2007-2012"; // years of company components copyright
}
