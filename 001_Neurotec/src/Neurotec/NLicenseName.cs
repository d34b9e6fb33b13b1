/*
 * Describes licensable products as NLicenseName entries and keeps one lazily built, process-wide
 * list of them taken from NLicenseManager. Two entries are equal when their product id and long
 * name match, and dictionary lookups elsewhere rely on that. The constructor without a license
 * type fills one in by searching the cached list.
 */
using System;
using System.Collections.Generic;
using Neurotec.Licensing;

namespace Neurotec
{
	public class NLicenseList : List<NLicense> { }

	#region NLicenseNameList
	public class NLicenseNameList : List<NLicenseName>
	{
		private static NLicenseNameList _licenseNameList;

		public static NLicenseNameList GetLicenseNameList()
		{
			// Built on the first call and never refreshed. Each product adds up to three entries,
			// in the order time-limited, component, single-computer.
			if (_licenseNameList == null)
			{
				NLicenseNameList list = new NLicenseNameList();

				uint[] productIds = NLicenseManager.GetProductIds();
				foreach (uint productId in productIds)
				{
					if (NLicenseManager.IsLicenseTypeSupported(productId, NLicenseType.TimeLimited))
					{
						list.Add(new NLicenseName(productId,
							NLicenseManager.GetShortProductName(productId, NLicenseType.TimeLimited),
							NLicenseManager.GetLongProductName(productId, NLicenseType.TimeLimited),
							NLicenseType.TimeLimited));
					}
					if (NLicenseManager.IsLicenseTypeSupported(productId, NLicenseType.Component))
					{
						list.Add(new NLicenseName(productId,
							NLicenseManager.GetShortProductName(productId, NLicenseType.Component),
							NLicenseManager.GetLongProductName(productId, NLicenseType.Component),
							NLicenseType.Component));
					}
					if (NLicenseManager.IsLicenseTypeSupported(productId, NLicenseType.SingleComputer))
					{
						list.Add(new NLicenseName(productId,
							NLicenseManager.GetShortProductName(productId, NLicenseType.SingleComputer),
							NLicenseManager.GetLongProductName(productId, NLicenseType.SingleComputer),
							NLicenseType.SingleComputer));
					}
				}

				_licenseNameList = list;
			}

			return _licenseNameList;
		}
	}
	#endregion

	#region NLicenseName

	public class NLicenseName : IComparable
    {
        #region Constructors

		public NLicenseName(uint productId, string shortName, string longName)
		{
			Id = productId;
			ShortName = shortName;
			LongName = longName;

			// Find license type
			foreach (NLicenseName license in NLicenseNameList.GetLicenseNameList())
			{
				// Equality ignores the license type, so the first cached entry with the same id
				// and long name supplies it. With no match, LicenseType keeps its default value.
				// This constructor also builds the cached list if it does not exist yet.
				if (license.Equals(this))
				{
					LicenseType = license.LicenseType;
					break;
				}
			}
		}

		public NLicenseName(uint productId, string shortName, string longName, NLicenseType licenseType)
		{
			Id = productId;
			ShortName = shortName;
			LongName = longName;
			LicenseType = licenseType;
		}

        #endregion

        #region Properties

        public uint Id { get; private set; }

		public string ShortName { get; private set; }

		public string LongName { get; private set; }

		public NLicenseType LicenseType { get; private set; }

		public override bool Equals(object obj)
		{
			NLicenseName licName = obj as NLicenseName;

			if (licName == null)
			{
				return false;
			}

			// Short name and license type take no part in equality.
			return Id == licName.Id && licName.LongName == LongName;
		}

		public override int GetHashCode()
		{
			// Hashes the same two fields that Equals compares, so equal names land in the same
			// bucket.
			return string.Format("Id: {0}, LongName: {1}", Id, LongName).GetHashCode();
		}

		public string ObtainName
		{
			get
			{
                // A long name containing "concurrent", in any case, returns the short name alone.
                // Otherwise a short name X returns "SingleComputerLicense:X".
                if (LongName.ToLower().Contains("concurrent"))
                {
                    return ShortName;
                }
                else
                {
                    return string.Format("{0}:{1}", "SingleComputerLicense", ShortName);
                }
			}
		}

		public virtual int CompareTo(object obj)
		{
			if (obj is NLicenseName)
			{
				NLicenseName licName = (NLicenseName)obj;
				// Orders by product id only, so two entries of one product compare as 0 even when
				// Equals is false.
				return Id.CompareTo(licName.Id);
			}
			else
			{
				throw new ArgumentException("object is not a NLicenseName");
			}
		}

		public override string ToString()
		{
			return LongName;
		}
	}
	#endregion
	#endregion
}
