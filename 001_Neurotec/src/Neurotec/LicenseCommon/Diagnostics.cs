/*
 * Builds the plain-text sections of a diagnostics report. Each Get...Information method gathers
 * one area (machine, runtimes, network, firewall, licence files, dongles, product libraries,
 * activation services) into a StringBuilder and returns the text. Several sections catch failures
 * per entry and write them as error lines, so the rest of the section is still produced.
 * GetComponentInformation can obtain licences through the licensing client, and ReleaseAllLicenses
 * calls Release for each name of such a list. DoBold then highlights phrases of the finished text
 * in a RichTextBox.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Neurotec.ActivationWizardDotNet;
using Neurotec.ActivationWizardDotNet.Misc.Entities;
using Neurotec.Licensing;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.LicenseCommon
{
	/// <summary>
	/// Texts of the diagnostics report sections and of the activation service status panel, and the
	/// helpers the forms use with them. Section texts use the phrases DiagnosticsForm and MainForm
	/// highlight ("Validity: Valid", " Yes", ": No", "Error retrieving data." and so on).
	/// </summary>
	public static class Diagnostics
	{
		/// <summary>
		/// Licences the product check obtains; the diagnostics form releases them when it is done.
		/// </summary>
		public static NLicenseNameList LicenseToOntain { get; set; }

		#region Helpers

		/// <summary>
		/// Null becomes an empty string, so null encodes to "" instead of throwing. The text is
		/// converted to UTF-8 before Base64.
		/// </summary>
		public static string EncodeBase64(string text)
		{
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? string.Empty));
		}

		/// <summary>
		/// This reverses EncodeBase64: null and "" both decode to "". Text that is not valid Base64
		/// makes Convert.FromBase64String throw FormatException.
		/// </summary>
		public static string DecodeBase64(string text)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(text ?? string.Empty));
		}

		/// <summary>
		/// Marks every occurrence of text bold in the given colour.
		/// </summary>
		public static void DoBold(RichTextBox box, string text, Color color)
		{
			DoBold(box, text, color, 0);
		}

		/// <summary>
		/// Marks every occurrence of text bold in the given colour, starting the mark offset
		/// characters into each occurrence, e.g. ": No" with 1 marks " No".
		/// </summary>
		public static void DoBold(RichTextBox box, string text, Color color, int offset)
		{
			// The text is read once. Formatting changes only fonts and colours, so indexes found
			// in this copy stay valid while selections are applied.
			string content = box.Text;
			int index = content.IndexOf(text, StringComparison.Ordinal);
			while (index >= 0)
			{
				// Skips offset characters of the match: ": No" at index 10 with offset 1 selects 3
				// characters starting at index 11.
				box.Select(index + offset, text.Length - offset);
				box.SelectionFont = new Font(box.Font, FontStyle.Bold);
				box.SelectionColor = color;
				// The next search starts after the whole match, so overlapping occurrences are not
				// marked separately. The ordinal comparison matches exact characters regardless of
				// culture.
				index = content.IndexOf(text, index + text.Length, StringComparison.Ordinal);
			}
			// Leaves the caret at the start with nothing selected once every match is formatted.
			box.Select(0, 0);
		}

		#endregion

		#region Sections

		/// <summary>
		/// Each installed activation service with its details, then the service log. running tells
		/// whether any of them runs.
		/// </summary>
		public static string GetRunningPgsInfo(out bool running)
		{
			// Starts false and is OR-ed with each service's state, so one running service makes it
			// true. With no services installed it stays false.
			running = false;
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Running activation services:");
			foreach (NProtectionGovernor pg in NProtectionGovernor.QueryExisting())
			{
				WindowsServices.ServiceStatus status = pg.GetStatus();
				running |= status == WindowsServices.ServiceStatus.ServiceRunning;
				sb.AppendFormat("Service status: {0}{1}", status, Environment.NewLine);
				// A failing GetInfo writes an "Error retrieving data." line, which the forms
				// highlight, and the loop goes on to the next service.
				try
				{
					sb.Append(pg.GetInfo());
				}
				catch (Exception ex)
				{
					sb.AppendFormat("Error retrieving data. Reason: {0}{1}", ex.Message, Environment.NewLine);
				}
			}
			if (!running)
			{
				sb.AppendLine("No activation services are running!");
			}
			sb.AppendLine("Activation service log file (pgd.log):");
			string logPath = Path.Combine(Utilities.GetCurrentApplicationLocation(), "pgd.log");
			// A missing log becomes a line in the text instead of an exception.
			sb.AppendLine(File.Exists(logPath) ? ReadShared(logPath) : "pgd.log file not found!");
			return sb.ToString();
		}

		public static string GetGeneralInformation()
		{
			StringBuilder sb = new StringBuilder();
			// DateTime.Now is local time, formatted with the current culture.
			sb.AppendFormat("Date: {0}{1}", DateTime.Now, Environment.NewLine);
			sb.AppendFormat("Operating system: {0}{1}", Environment.OSVersion, Environment.NewLine);
			sb.AppendFormat("64-bit operating system: {0}{1}", Environment.Is64BitOperatingSystem ? "Yes" : "No", Environment.NewLine);
			sb.AppendFormat("64-bit process: {0}{1}", Environment.Is64BitProcess ? "Yes" : "No", Environment.NewLine);
			sb.AppendFormat("Processors: {0}{1}", Environment.ProcessorCount, Environment.NewLine);
			sb.AppendFormat("Computer name: {0}{1}", Environment.MachineName, Environment.NewLine);
			sb.AppendFormat("User name: {0}{1}", Environment.UserName, Environment.NewLine);
			sb.AppendFormat("Culture: {0}{1}", System.Globalization.CultureInfo.CurrentCulture.Name, Environment.NewLine);
			// Unlike the other sections, the last line has no trailing newline.
			sb.AppendFormat("Runtime version: {0}", Environment.Version);
			return sb.ToString();
		}

		/// <summary>
		/// The .NET Framework versions and Visual C++ runtimes the registry lists.
		/// </summary>
		public static string GetInstalledRuntimesInformation()
		{
			StringBuilder sb = new StringBuilder();
			// Type.GetType finds Mono.Runtime only when the program runs on Mono, so this block is
			// skipped elsewhere.
			Type mono = Type.GetType("Mono.Runtime");
			if (mono != null)
			{
				// GetDisplayName is non-public, so it is looked up with NonPublic. If it cannot be
				// found, the line just says "Yes".
				MethodInfo displayName = mono.GetMethod("GetDisplayName", BindingFlags.NonPublic | BindingFlags.Static);
				sb.AppendFormat("Mono: {0}{1}", displayName != null ? displayName.Invoke(null, null) : "Yes", Environment.NewLine);
			}
			sb.AppendLine(".NET Framework:");
			// GetRegistrySubKeys returns an empty list when the key is missing, which produces the
			// "Not found" line below.
			List<string> frameworks = GetRegistrySubKeys(@"SOFTWARE\Microsoft\NET Framework Setup\NDP");
			if (frameworks.Count == 0)
				sb.AppendLine("  Not found in the registry");
			foreach (string framework in frameworks)
				sb.AppendFormat("  {0}{1}", framework, Environment.NewLine);
			sb.AppendLine("Visual C++ Runtime:");
			// Only runtimes registered under this one key are listed.
			List<string> runtimes = GetRegistrySubKeys(@"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes");
			if (runtimes.Count == 0)
				sb.AppendLine("  Visual C++ Runtime not detected!");
			foreach (string runtime in runtimes)
				sb.AppendFormat("  {0}{1}", runtime, Environment.NewLine);
			return sb.ToString();
		}

		public static string GetIpInformation()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("Host name: {0}{1}", Dns.GetHostName(), Environment.NewLine);
			// Writes one line per address Connection returns. With no addresses, only the host
			// name line is written.
			foreach (IPAddress address in Connection.GetIpAddresses())
			{
				sb.AppendFormat("IP address: {0}{1}", address, Environment.NewLine);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Whether Windows Firewall is on for each profile, as its registry settings say.
		/// </summary>
		public static string GetFirewallInformation()
		{
			StringBuilder sb = new StringBuilder();
			foreach (string profile in new[] { "DomainProfile", "StandardProfile", "PublicProfile" })
			{
				// Registry.GetValue returns the given default, null, when the key or the value is
				// missing, which is written as "Not found".
				object enabled = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy\" + profile, "EnableFirewall", null);
				// EnableFirewall is a DWORD, which arrives boxed as int. Any non-zero value counts
				// as enabled.
				sb.AppendFormat("{0} firewall: {1}{2}", profile, enabled == null ? "Not found" : ((int)enabled != 0 ? "Enabled" : "Disabled"), Environment.NewLine);
			}
			return sb.ToString();
		}

		/// <summary>
		/// The licences in the program folder with their validity, then pgd.conf.
		/// </summary>
		public static string GetLicenseInformation()
		{
			StringBuilder sb = new StringBuilder();
			// An empty result writes one note line and the loop does nothing.
			string[] files = ProjectSettings.LoadLicensesFromStandardFolder();
			if (files.Length == 0)
				sb.AppendLine("No licenses found in the program folder.");
			foreach (string file in files)
			{
				sb.AppendFormat("License file: {0}{1}", file, Environment.NewLine);
				try
				{
					// Errors are caught for each file and written as a "Failed:" line, so later
					// files are still listed.
					NLicense license = NLicense.CreateLicense(file);
					license.UpdateInfo();
					// NAddOnLicense instances are labelled file licences, and every other licence
					// type single PC licences.
					sb.AppendFormat("  Type: {0}{1}", license is NAddOnLicense ? "File license" : "Single PC license", Environment.NewLine);
					// The product line is written only when both the serial number and its licence
					// name are present.
					if (license.SerialNumber != null && license.SerialNumber.LicenseName != null)
						sb.AppendFormat("  Product: {0}{1}", license.SerialNumber.LicenseName.LongName, Environment.NewLine);
					// CheckIsValid's result is written as is, giving the "Validity: ..." text that
					// the forms highlight.
					sb.AppendFormat("  Validity: {0}{1}", license.CheckIsValid(), Environment.NewLine);
				}
				catch (Exception ex)
				{
					sb.AppendFormat("  Failed: {0}{1}", ex.Message, Environment.NewLine);
				}
			}
			sb.Append("Configuration file (pgd.conf): ");
			string pgdConf = Path.Combine(Utilities.GetCurrentApplicationLocation(), "pgd.conf");
			// Found content starts on a new line after the heading; a missing file gives "Not
			// found" on the same line.
			sb.AppendLine(File.Exists(pgdConf) ? Environment.NewLine + File.ReadAllText(pgdConf) : "Not found");
			return sb.ToString();
		}

		/// <summary>
		/// Each attached dongle and the licences it holds.
		/// </summary>
		public static string GetDongleInformation()
		{
			StringBuilder sb = new StringBuilder();
			// Disposing the list at the end of the using block releases it, even if a dongle query
			// throws.
			using (NDongleList dongles = NDongleList.GetAttachedDongles())
			{
				if (dongles.Count == 0)
					sb.AppendLine("No dongles found.");
				foreach (NLicManDongle dongle in dongles)
				{
					sb.AppendFormat("Dongle (Id: {0}), hardware id: {1}{2}", dongle.DistributorId, dongle.HardwareId, Environment.NewLine);
					// Writes one line per licence the dongle holds: its long name and its count.
					foreach (KeyValuePair<NLicenseName, int> license in NDongleLicenseList.GetLicenses(dongle))
					{
						sb.AppendFormat("  {0}: {1}{2}", license.Key.LongName, license.Value, Environment.NewLine);
					}
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// With check set, first obtains each licence from the licensing client and tells whether it
		/// was obtained; then describes each library in each product folder.
		/// </summary>
		public static string GetComponentInformation(string[] folders, NLicenseNameList licenseNames, bool check)
		{
			StringBuilder sb = new StringBuilder();
			// Obtaining comes before any library is described, so licences are already requested
			// when module Activated values are read below.
			if (check)
			{
				sb.AppendLine("Product activation:");
				foreach (NLicenseName name in licenseNames)
				{
					// Every name is tried in turn; a "No" result does not stop the loop.
					bool obtained = NLicensingClient.Obtain(name.ObtainName);
					sb.AppendFormat("  {0} ({1}): {2}{3}", name.LongName, name.ObtainName, obtained ? "Yes" : "No", Environment.NewLine);
				}
			}
			foreach (string folder in folders)
			{
				sb.AppendFormat("Product folder: {0}{1}", folder, Environment.NewLine);
				// A missing folder gets one failure line, and the next folder is processed.
				if (!Directory.Exists(folder))
				{
					sb.AppendLine("  Failed: folder does not exist.");
					continue;
				}
				List<NDllInformation> libraries = new List<NDllInformation>();
				// Without a SearchOption, GetFiles searches only the top folder, not subfolders.
				foreach (string path in Directory.GetFiles(folder, "*.dll"))
				{
					libraries.Add(GetDllInformation(path));
				}
				// Sorts by NDllInformation's own comparison, so that type must be comparable or
				// List.Sort throws InvalidOperationException.
				libraries.Sort();
				foreach (NDllInformation library in libraries)
				{
					AppendDllInformation(sb, library);
				}
			}
			return sb.ToString();
		}

		public static void ReleaseAllLicenses(NLicenseNameList licenseNames)
		{
			// A null list does nothing, so this can be called when no check ran.
			if (licenseNames == null)
				return;
			foreach (NLicenseName name in licenseNames)
			{
				// Releases each licence by the same ObtainName that GetComponentInformation passed
				// to Obtain.
				NLicensingClient.Release(name.ObtainName);
			}
		}

		#endregion

		#region Private methods

		private static List<string> GetRegistrySubKeys(string path)
		{
			List<string> names = new List<string>();
			// OpenSubKey returns null for a missing key, which leaves the list empty. The key is
			// opened read-only.
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
			{
				if (key != null)
					names.AddRange(key.GetSubKeyNames());
			}
			return names;
		}

		/// <summary>
		/// The service keeps pgd.log open while it runs, so it is read with sharing allowed.
		/// </summary>
		private static string ReadShared(string path)
		{
			// The stream is opened for reading only, and disposing the StreamReader also closes
			// the FileStream.
			using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			{
				return reader.ReadToEnd();
			}
		}

		private static NDllInformation GetDllInformation(string path)
		{
			NDllInformation info;
			AssemblyName assemblyName = null;
			try
			{
				// GetAssemblyName reads only metadata. For a file that is not a .NET assembly it
				// throws BadImageFormatException, which sends the file to the native check below.
				assemblyName = AssemblyName.GetAssemblyName(path);
				info = new NDllInformation(path, NDllType.Managed);
			}
			catch (BadImageFormatException)
			{
				info = new NDllInformation(path, IsNativeLibrary(path) ? NDllType.Unmanaged : NDllType.NotDll);
			}
			// Failures after the type is known are collected in info.Error instead of thrown, so
			// an unreadable library still appears in the report with its type.
			try
			{
				info.FileVersionInfo = FileVersionInfo.GetVersionInfo(path);
				info.CreationTime = File.GetCreationTime(path);
				if (assemblyName != null)
				{
					info.AssemblyVersion = assemblyName.Version;
					// LoadFrom loads the library into this process so its attributes and exported
					// types can be read.
					Assembly assembly = Assembly.LoadFrom(path);
					AssemblyTitleAttribute title = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));
					AssemblyFileVersionAttribute version = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyFileVersionAttribute));
					AssemblyCopyrightAttribute copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute));
					// A missing attribute leaves null, which is printed as empty text.
					info.AssemblyTitle = title != null ? title.Title : null;
					info.AssemblyVersionAttribute = version != null ? version.Version : null;
					info.AssemblyCopyrightAttribute = copyright != null ? copyright.Copyright : null;
					info.ModuleInfos = GetModuleInfos(assembly);
				}
			}
			catch (Exception ex)
			{
				info.Error.Add(ex.Message);
			}
			return info;
		}

		/// <summary>
		/// The modules a managed library exposes through public static NModule properties, such as
		/// NLicenseManager.NativeModule.
		/// </summary>
		private static ModuleInfo[] GetModuleInfos(Assembly assembly)
		{
			List<ModuleInfo> modules = new List<ModuleInfo>();
			// GetExportedTypes returns public types only, so modules exposed by internal types are
			// not found.
			foreach (Type type in assembly.GetExportedTypes())
			{
				foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Static))
				{
					// Properties typed as NModule subtypes also match. The values are read with a
					// null target because the properties are static.
					if (typeof(NModule).IsAssignableFrom(property.PropertyType))
					{
						modules.Add(new ModuleInfo((NModule)property.GetValue(null, null)));
					}
				}
			}
			return modules.ToArray();
		}

		/// <summary>
		/// A Windows (MZ) or ELF image that is not a .NET assembly.
		/// </summary>
		private static bool IsNativeLibrary(string path)
		{
			byte[] head = new byte[4];
			using (FileStream stream = File.OpenRead(path))
			{
				// Fewer than two bytes cannot hold either signature. With two or three bytes read,
				// the unread bytes stay zero, so only the MZ test can match.
				if (stream.Read(head, 0, head.Length) < 2)
					return false;
			}
			// Windows PE images start with "MZ"; ELF files start with 0x7F followed by "ELF".
			return (head[0] == 'M' && head[1] == 'Z') || (head[0] == 0x7F && head[1] == 'E' && head[2] == 'L' && head[3] == 'F');
		}

		private static void AppendDllInformation(StringBuilder sb, NDllInformation info)
		{
			// The header line is the file name and the NDllType, e.g. "  x.dll (Unmanaged)".
			// Details follow, indented four spaces.
			sb.AppendFormat("  {0} ({1}){2}", Path.GetFileName(info.Path), info.Type, Environment.NewLine);
			if (info.FileVersionInfo != null)
			{
				sb.AppendFormat("    File version: {0}, company: {1}, description: {2}{3}", info.FileVersionInfo.FileVersion,
					info.FileVersionInfo.CompanyName, info.FileVersionInfo.FileDescription, Environment.NewLine);
			}
			sb.AppendFormat("    Created: {0}{1}", info.CreationTime, Environment.NewLine);
			// Assembly details are written only for managed libraries.
			if (info.Type == NDllType.Managed)
			{
				sb.AppendFormat("    Assembly: {0}, version {1} ({2}), {3}{4}", info.AssemblyTitle, info.AssemblyVersion,
					info.AssemblyVersionAttribute, info.AssemblyCopyrightAttribute, Environment.NewLine);
			}
			// ModuleInfos stays null for native libraries and when reading failed before it was
			// set.
			if (info.ModuleInfos != null)
			{
				foreach (ModuleInfo module in info.ModuleInfos)
				{
					sb.AppendFormat("    Module: {0} {1}, {2}, {3}, {4}{5}", module.Title, module.Version, module.Product, module.Company, module.Copyright, Environment.NewLine);
					sb.AppendFormat("    Module options: {0}{1}", module.Options, Environment.NewLine);
					sb.AppendFormat("    NLibraryInfo Activated: {0}{1}", module.Activated, Environment.NewLine);
				}
			}
			// Errors collected by GetDllInformation close each entry.
			foreach (string error in info.Error)
			{
				sb.AppendFormat("    Error: {0}{1}", error, Environment.NewLine);
			}
		}

		#endregion
	}
}
