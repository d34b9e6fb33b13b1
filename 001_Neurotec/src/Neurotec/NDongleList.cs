/*
 * Collects the attached dongles by calling FindFirstDongle, then FindNextDongle until it returns
 * null. The list owns them: Dispose disposes each dongle and then empties the list.
 */
using System;
using System.Collections.Generic;
using Neurotec.Licensing;

namespace Neurotec
{
	#region NDongleList

	public class NDongleList : List<NLicManDongle>, IDisposable
	{
		public static NDongleList GetAttachedDongles()
		{
			NDongleList list = new NDongleList();

			NLicManDongle dongle = NLicenseManager.FindFirstDongle();
			if (dongle != null)
			{
				do
				{
					list.Add(dongle);
					dongle = NLicenseManager.FindNextDongle();
				}
				while (dongle != null);
			}

			return list;
		}

		/// <summary>
		/// The list is empty afterwards, so a second Dispose does nothing.
		/// </summary>
		public void Dispose()
		{
			foreach (NLicManDongle dongle in this)
			{
				dongle.Dispose();
			}

			Clear();
		}
	}

	#endregion
}
