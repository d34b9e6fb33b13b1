/*
 * Produces hardware and deactivation ids by running the id_gen executable from the application
 * folder and reading what it writes. A hardware id is made by passing the serial in one temporary
 * file and reading the result from another. Deactivation ids need GetDeactivationIds to run first:
 * it parses the tool's console listing into a static map, which GenerateDeactivationId then looks
 * up. Results are NHardwareId instances holding the tool's text with comments and whitespace
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec
{
	#region NHardwareId

	public class NHardwareId
	{
		#region Public fields

		public const string IdGen = "id_gen.exe";

		public const string TestSerial = "B042-8724-A90E-B69E-42DE-C112-A191-A696";

		public const string Extension = "id";

		#endregion

		#region Properties

		public string Hardware { get; private set; }

		public NSerialNumber SerialNumber { get; private set; }

		#endregion

		private static NHardwareId _hardwareInfo;

		public static NHardwareId Current
		{
			// Built once, on first read, from TestSerial; if generation throws, nothing is cached
			// and the next read tries again.
			get { return _hardwareInfo ?? (_hardwareInfo = GenerateHardwareId(TestSerial)); }
		}

		private NHardwareId(NSerialNumber serialNumber, string id)
		{
			SerialNumber = serialNumber;
			// Comments are removed first and whitespace second, so the stored id is the tool
			// output in compact form.
			Hardware = NLicense.StripWhitespace(NLicense.StripComments(id));
		}

		#region Methods

		public static NLicenseNameList GetDeactivationIds()
		{
			try
			{
				ProcessStartInfo xfStartInfo = new ProcessStartInfo(
					Path.Combine(Utilities.GetCurrentApplicationLocation(),
					IdGen), string.Empty)
				{
					UseShellExecute = false,
					CreateNoWindow = true,
					RedirectStandardOutput = true
				};

				Process xfProc = Process.Start(xfStartInfo);
				// Only names from this cached product list can become keys of the deactivation
				// map.
				NLicenseNameList licenses = NLicenseNameList.GetLicenseNameList();

				if (xfProc != null)
				{
					StreamReader streamReader = xfProc.StandardOutput;
					xfProc.WaitForExit();

					string output = streamReader.ReadToEnd();
					// Keeps the text from the marker onward. If the marker is absent, IndexOf
					// gives -1, Substring throws, and the catch below rewraps the error.
					output = output.Substring(output.IndexOf("License deactivation:"));
					string[] licNames = output.Split(new [] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

					// Starts at 1 to skip the marker line itself.
					for (int i = 1; i < licNames.Length; i++)
					{
						string[] license = licNames[i].Split(new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
						// The last token is the id, and every token except the last two forms the
						// name. Tokens Name, Part:, X, 1234 give id 1234 and name "Name Part" once
						// the trailing colon is dropped.
						string licId = license[license.Length - 1].Trim();

						string licName = string.Empty;
						for (int k = 0; k < license.Length - 2; k++)
						{
							if (licName.Length > 0)
							{
								licName += " ";
							}
							licName += license[k];
						}

						licName = licName.Trim();

						if (licName.EndsWith(":"))
						{
							licName = licName.Substring(0, licName.Length - 1);
						}

						foreach (NLicenseName licenseName in licenses)
						{
							if (licenseName.LongName == licName)
							{
								// The first id seen for a name is kept; later calls never
								// overwrite or remove entries.
								if (!DeactivationsMap.ContainsKey(licenseName))
								{
									DeactivationsMap.Add(licenseName, licId);
								}
							}
						}
					}

					NLicenseNameList resList = new NLicenseNameList();
					// Returns every name in the static map, including names found by earlier
					// calls.
					foreach (NLicenseName item in DeactivationsMap.Keys)
					{
						resList.Add(item);
					}

					return resList;
				}
				else
				{
					throw new Exception("Process is not created.");
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Failed to run deactivation. Reason: {0}", ex.Message), ex);
			}
		}

		/// <summary>
		/// Shared by GetDeactivationIds and GenerateDeactivationId for the life of the process.
		/// </summary>
		private static readonly Dictionary<NLicenseName, string> DeactivationsMap = new Dictionary<NLicenseName, string>();

		public static NHardwareId GenerateHardwareId(string serial)
		{
			// The tool's presence is checked only here; the NSerialNumber overload starts the tool
			// without checking.
			if (File.Exists(Path.Combine(Utilities.GetCurrentApplicationLocation(), IdGen)) == false)
			{
				throw new Exception("Id generation application not found");
			}

			NSerialNumber serialNumber = NSerialNumber.Validate(serial);
			if (serialNumber == null)
			{
				throw new Exception("Provided serial number is invalid. Please check the serial number and retry.");
			}

			return GenerateHardwareId(serialNumber);
		}

		public static NHardwareId GenerateDeactivationId(NLicenseName licenseName)
		{
			// Thrown before the try block, so callers see an ArgumentException rather than the
			// wrapped error.
			if (DeactivationsMap.ContainsKey(licenseName) == false)
			{
				throw new ArgumentException("Deactivation is not allowed for this id.");
			}

			string id = DeactivationsMap[licenseName];

			string tempFile = Path.GetTempFileName();
			try
			{
				// GetTempFileName already creates the file; this empties it before the tool writes
				// to it.
				File.Create(tempFile).Close();

				// The tool receives the id, a no-confirm flag and the quoted output path.
				ProcessStartInfo xfStartInfo = new ProcessStartInfo(
					Path.Combine(
						Utilities.GetCurrentApplicationLocation(),
						IdGen), string.Format("{0} -noconfirm \"{1}\"", id, tempFile))
				{
					UseShellExecute = false,
					CreateNoWindow = true
				};

				Process xfProc = Process.Start(xfStartInfo);

				if (xfProc != null)
				{
					xfProc.WaitForExit();
					if (xfProc.ExitCode != 0)
					{
						throw new Exception("Failed to generate Id. Please check if you entered serial number correctly");
					}

					// A deactivation id carries no serial number.
					return new NHardwareId(null, File.ReadAllText(tempFile));
				}
				else
				{
					throw new Exception("Process is not created.");
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("Failed to run deactivation. Reason: {0}", ex.Message), ex);
			}
			finally
			{
				if (File.Exists(tempFile))
				{
					File.Delete(tempFile);
				}
			}
		}

		public static NHardwareId GenerateHardwareId(NSerialNumber serial)
		{
			if (serial == null)
			{
				throw new ArgumentNullException(string.Empty);
			}

			string tempFile = Path.GetTempFileName();
			string idFile = Path.GetTempFileName();
			try
			{
				// The serial reaches the tool through one file, and the id comes back through the
				// second.
				File.WriteAllText(tempFile, serial.SerialNumber);
				File.Create(idFile).Close();

				string app = Path.Combine(Utilities.GetCurrentApplicationLocation(), IdGen);
				string args = string.Format("\"{0}\" \"{1}\"", tempFile, idFile);
				ProcessStartInfo xfStartInfo = new ProcessStartInfo(app, args)
				{
					RedirectStandardOutput = true,
					UseShellExecute = false,
					CreateNoWindow = true
				};

				Process xfProc = Process.Start(xfStartInfo);

				if (xfProc != null)
				{
					xfProc.WaitForExit();
					// Any non-zero exit is reported as a serial problem; unlike the deactivation
					// path, errors here are not rewrapped.
					if (xfProc.ExitCode != 0)
					{
						throw new Exception("Failed to generate Id. Please check if you entered serial number correctly");
					}
				}
				else
				{
					throw new Exception("Process is not created.");
				}

				return new NHardwareId(serial, File.ReadAllText(idFile));
			}
			finally
			{
				// Both temporary files are removed whether generation succeeded or threw.
				if (File.Exists(tempFile))
				{
					File.Delete(tempFile);
				}

				if (File.Exists(idFile))
				{
					File.Delete(idFile);
				}
			}
		}

		public override string ToString()
		{
			return Hardware;
		}

		#endregion
	}

	#endregion
}
