/*
 * Builds a table of license counts read from one dongle, with one entry for each product id and
 * each license type the license manager supports for it. When a BackgroundWorker is given,
 * progress is reported to it once per product.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Neurotec.Licensing;

namespace Neurotec
{
	#region NDongleLicenseList

	public class NDongleLicenseList : Dictionary<NLicenseName, int>
	{
		public static NDongleLicenseList GetLicenses(NLicManDongle dongle)
		{
			return GetLicenses(dongle, null);
		}

		public static NDongleLicenseList GetLicenses(NLicManDongle dongle, BackgroundWorker worker)
		{
			NDongleLicenseList licenses = new NDongleLicenseList();

			uint[] productIds = NLicenseManager.GetProductIds();
			// Each product's share of 100, truncated: with 3 products each step is 33, so reported
			// progress runs 33, 66, 99 and never reaches 100. With no products, nothing is
			// reported.
			int increment = (productIds.Length == 0) ? 0 : (int)(100.0 / productIds.Length);
			for (int i = 0; i < productIds.Length; i++)
			{
				uint productId = productIds[i];
				NLicenseType[] types = (NLicenseType[])Enum.GetValues(typeof(NLicenseType));
				foreach (NLicenseType type in types)
				{
					if (NLicenseManager.IsLicenseTypeSupported(productId, type))
					{
						// Keys compare by product id and long name only, so two supported types of
						// one product with the same long name would make Add throw.
						licenses.Add(
							new NLicenseName(
								productId,
								NLicenseManager.GetShortProductName(productId, type),
								NLicenseManager.GetLongProductName(productId, type),
								type),
							dongle.GetLicenseCount(productId, type));
					}
				}

				if (worker != null)
				{
					worker.ReportProgress(increment * (i + 1));
				}
			}

			return licenses;
		}
	}

	#endregion
}
