// Stands in for id_gen.exe, the hardware id program NHardwareId runs from the program folder:
//   id_gen.exe "<serial file>" "<id file>"     writes the hardware id of the serial on this machine;
//   id_gen.exe                                 lists the licences (*.lic beside it) that can be deactivated;
//   id_gen.exe <id> -noconfirm "<file>"        writes the deactivation id of the listed licence <id>.
// Ids are SHA-256 digests of the serial or licence text and this machine's id (/etc/machine-id).
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace IdGen
{
	internal static class Program
	{
		private static readonly Regex SerialFormat = new Regex("^[0-9A-F]{4}(-[0-9A-F]{4}){7}$");
		private static readonly Regex StandardHeader = new Regex("^#-?\\d+ -?\\d+ -?\\d+ /([^/]*)/ /([^/]*)/");

		private static int Main(string[] args)
		{
			try
			{
				if (args.Length == 0) return ListLicenses();
				if (args.Length == 2) return WriteHardwareId(args[0], args[1]);
				if (args.Length == 3 && args[1] == "-noconfirm") return WriteDeactivationId(args[0], args[2]);
				Console.Error.WriteLine("Usage: id_gen.exe \"<serial file>\" \"<id file>\" | id_gen.exe | id_gen.exe <id> -noconfirm \"<file>\"");
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.Message);
			}
			return 1;
		}

		private static int WriteHardwareId(string serialFile, string idFile)
		{
			string serial = File.ReadAllText(serialFile).Trim().ToUpperInvariant();
			if (!SerialFormat.IsMatch(serial))
			{
				Console.Error.WriteLine("Invalid serial number.");
				return 2;
			}
			File.WriteAllText(idFile, "# Hardware id" + Environment.NewLine + Hash("hardware", serial, MachineId()) + Environment.NewLine);
			return 0;
		}

		private static int ListLicenses()
		{
			Console.WriteLine("License deactivation:");
			foreach (var license in Licenses())
				Console.WriteLine("{0}: id {1}", license.Item1, license.Item2);
			return 0;
		}

		private static int WriteDeactivationId(string id, string file)
		{
			var license = Licenses().FirstOrDefault(l => l.Item2 == id);
			if (license == null)
			{
				Console.Error.WriteLine("Unknown license id: {0}", id);
				return 2;
			}
			File.WriteAllText(file, "# Deactivation id for " + license.Item1 + Environment.NewLine
				+ Hash("deactivation", license.Item3, MachineId()) + Environment.NewLine);
			return 0;
		}

		/// <summary>
		/// Long name, id and text of each licence beside this program whose long name can be read.
		/// </summary>
		private static Tuple<string, string, string>[] Licenses()
		{
			return Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.lic").OrderBy(f => f, StringComparer.Ordinal)
				.Select(File.ReadAllText)
				.Select(text => Tuple.Create(LongName(text), Hash("license", text).Substring(0, 16), text))
				.Where(l => !string.IsNullOrEmpty(l.Item1)).ToArray();
		}

		private static string LongName(string text)
		{
			// An add-on licence names its product in its first quoted string; a standard licence
			// in its header line "#<distributor> <id> <sequence> /<short>/ /<long>/".
			if (text.StartsWith("# license file"))
			{
				string[] parts = text.Split(new[] { '"' }, StringSplitOptions.RemoveEmptyEntries);
				return parts.Length > 1 ? parts[1].Trim() : null;
			}
			Match header = StandardHeader.Match(text);
			return header.Success ? header.Groups[2].Value.Trim() : null;
		}

		private static string MachineId()
		{
			foreach (string path in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
				if (File.Exists(path)) return File.ReadAllText(path).Trim();
			return Environment.MachineName;
		}

		private static string Hash(params string[] parts)
		{
			using (var sha = SHA256.Create())
				return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(string.Join("\n", parts))).Select(b => b.ToString("X2")));
		}
	}
}
