/*
 * Loads an add-on license from a text file, checks it with a remote licensing service and fills in
 * product details from the file or from the service's reply. ResetLic reads the file, requires a
 * "# license file" header, asks CheckIsValid for a verdict, then takes product lines and a quoted
 * long name from the text. CheckIsValid and UpdateInfo post the same form body to the same service
 * and pass an accepted reply to ParseResponce, which sets ReferenceId, LicenseText, ProductType
 * and SerialNumber. IsValid caches the verdict, IsUpdateRequired gates UpdateInfo, and ResetLic
 * resets both.
 */
using System;
using System.Text;
using System.Linq;
using System.IO;
using Neurotec.LicenseCommon;

namespace Neurotec
{
	public class NAddOnLicense : NLicense
	{
		/// <summary>
		/// The placeholder receives the whole license text as it is, with no encoding.
		/// </summary>
		private const string LicenseValidation = "n=F&lic={0}";
		private const string LicenseFormat = "# license file";

		#region Public constructors

		internal NAddOnLicense(string path) : base(path)
		{
		}

		internal NAddOnLicense(NSerialNumber number, string license) : base(number, license)
		{
		}
		
		#endregion Public constructors

		#region Public properties

		public string ReferenceId { get; private set; }

		public string LicenseText { get; private set; }

		#endregion

		#region Public methods

		public override void Save()
		{
			File.WriteAllText(Path, License);
		}

		#endregion Public methods

		#region Protected methods

		protected override void ResetLic()
		{
			IsValid = NIsValid.NotDefined;
			IsUpdateRequired = true;

			// A missing file gives an empty string, which fails the header check below and throws.
			License = File.Exists(Path) ? File.ReadAllText(Path) : string.Empty;
			if (!License.StartsWith(LicenseFormat))
			{
				throw new Exception("Invalid license format");
			}

			// Only an Invalid verdict throws; NotDefined, as when the service cannot be reached,
			// lets loading continue.
			if (CheckIsValid() == NIsValid.Invalid)
			{
				throw new Exception("Invalid license format");
			}

			try
			{
				ReferenceId = "N/A";
				LicenseText = string.Empty;
				// Splitting on both CR and LF with empty entries removed keeps CRLF endings from
				// producing blank lines.
				string[] splittedLic = License.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < splittedLic.Length; i++)
				{
					// Matching lines are joined with no separator between them.
					if (splittedLic[i].Contains("Product ") || splittedLic[i].Contains(" is licensed to ") || splittedLic[i].Contains(" on "))
					{
						LicenseText += splittedLic[i];
					}
				}

				if(LicenseText == string.Empty)
				{
					LicenseText = "N/A";
				}

				splittedLic = License.Split(new char[] { '\"' }, StringSplitOptions.RemoveEmptyEntries);
				// For text such as `Product "Name" ...`, the piece at index 1 is the first quoted
				// value; too few pieces throw and are handled by the catch.
				string longName = splittedLic[1];
				string shortName = "N/A";
				uint productId = 0;
				NLicenseNameList names = NLicenseNameList.GetLicenseNameList();
				foreach (NLicenseName licensename in names)
				{
					if (longName.Equals(licensename.LongName))
					{
						shortName = licensename.ShortName;
						productId = licensename.Id;
						break;
					}
				}

				// A long name not found in the name list is reported as "N/A" with id 0.
				if(productId == 0)
				{
					longName = "N/A";
				}

				ProductType = GetProductType(longName);
				SerialNumber = new NSerialNumber(new NLicenseName(productId, shortName, longName), null, 0);
			}
			catch
			{
				// Any parsing failure above ends here, leaving no SerialNumber.
				ReferenceId = "N/A";
				LicenseText = "N/A";
				SerialNumber = null;
			}
		}

		public override NIsValid CheckIsValid()
		{
			// The service is only asked while no verdict is cached; NoInternet and Failed return
			// without caching, so a later call asks again.
			if (IsValid == NIsValid.NotDefined)
			{
				string url = "http://licensing.example/cgi-bin/xservice.cgi";
				string data = string.Format(LicenseValidation, License);
				byte[] post = (new ASCIIEncoding()).GetBytes(data);

				string responce;
				Exception e;
				Connection.EConnectionStatus res = Connection.Instance.ConnectSendReceive(url, post, out responce, out e);

				if (res == Connection.EConnectionStatus.NoInternet)
				{
					return NIsValid.NotDefined;
				}
				else if (res == Connection.EConnectionStatus.Failed)
				{
					return NIsValid.NotDefined;
				}

				string[] response = responce.Split(' ');
				if (response.Length == 0)
				{
					return NIsValid.NotDefined;
				}

				// A reply starting with "X" is treated as undetermined.
				if (response[0].StartsWith("X"))
				{
					return NIsValid.NotDefined;
				}
				else
				{
					int resp;
					if (Int32.TryParse(response[0], out resp))
					{
						// For example, "-1 ..." caches Invalid, while "5 ..." caches Valid and is
						// parsed.
						if (resp < 0)
						{
							IsValid = NIsValid.Invalid;
						}
						else
						{
							IsValid = NIsValid.Valid;
							ParseResponce(responce);
						}
					}
				}
			}
			return IsValid;
		}

		public override bool UpdateInfo()
		{
			// With no update required, this returns true without contacting the service.
			if (IsUpdateRequired)
			{
				string url = "http://licensing.example/cgi-bin/xservice.cgi";
				string data = string.Format(LicenseValidation, License);
				byte[] post = (new ASCIIEncoding()).GetBytes(data);

				string responce;
				Exception e;
				Connection.EConnectionStatus res = Connection.Instance.ConnectSendReceive(url, post, out responce, out e);

				if (res == Connection.EConnectionStatus.Failed)
				{
					return false;
				}
				else if (res == Connection.EConnectionStatus.NoInternet)
				{
					return false;
				}

				string[] response = responce.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

				if (response.Length == 0)
				{
					return false;
				}

				if (response[0].StartsWith("X"))
				{
					return false;
				}
				else
				{
					int resp;
					// A first token that is not an integer is not rejected here and still goes to
					// ParseResponce.
					if (Int32.TryParse(response[0], out resp) && resp < 0)
					{
						return false;
					}

					ParseResponce(responce);
					// The flag is cleared only after a parse, so a failed attempt is retried on
					// the next call.
					IsUpdateRequired = false;
				}
			}
			return true;
		}

		#endregion Protected methods

		#region Private methods

		private void ParseResponce(string responce)
		{
			string[] split = responce.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			int productId = 0;
			// The second space-separated token holds the product id.
			NLicense.ParseInteger(split[1], ref productId);

			string shortName, longName;
			// A reply such as "a/S/b/L/c/R/d/T" has eight pieces and yields short name S, long
			// name L, reference R and text T.
			string[] reference = responce.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (reference.Length != 8)
			{
				shortName = "N/A";
				longName = "N/A";
				ReferenceId = "N/A";
				LicenseText = "N/A";
			}
			else
			{
				shortName = reference[1];
				longName = reference[3];
				ReferenceId = reference[5];
				LicenseText = reference[7];
			}
			ProductType = GetProductType(longName);
			NLicenseName name = new NLicenseName((uint)productId, shortName, longName);
			SerialNumber = new NSerialNumber(name, null, 0);
		}

		#endregion Private methods
	}
}
