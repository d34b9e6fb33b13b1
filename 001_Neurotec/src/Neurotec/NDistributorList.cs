/*
 * Keeps one shared table of distributors keyed by numeric id, filled from a tab-separated text
 * list downloaded through Connection. Every read of Instance calls UpdateDistributorList, which
 * downloads and parses only until one pass finishes. A failure is logged, and the table is
 * returned as it stands. GetDistributor returns a parsed entry, or adds an id-only placeholder so
 * that later lookups get the same object.
 */
using System;
using System.Collections.Generic;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.LicenseCommon;

namespace Neurotec
{
	#region NDistributor

	public class NDistributor
	{
		public const int BriradexDistributor = 10000;

		#region Properties

		public int Id { get; private set; }

		public string ActivationService { get; private set; }

		public NActivationMethods ActivationMethod { get; private set; }

		#endregion

		#region Constructors

		public NDistributor(int distributorId)
		{
			Id = distributorId;
		}

		public NDistributor(int distributorId, string distributorServiceAddress, NActivationMethods activationMethod)
		{
			Id = distributorId;
			ActivationService = distributorServiceAddress;
			ActivationMethod = activationMethod;
		}

		#endregion

		public override string ToString()
		{
			return Id.ToString();
		}
	}

	#endregion

	#region NDistributorList

	public class NDistributorList
	{
		public Dictionary<int, NDistributor> Distributors { get; private set; }

		private static NDistributorList _list;

		/// <summary>
		/// Starts true and is cleared only after a full parse, so a failed or throwing update is
		/// tried again on the next Instance read.
		/// </summary>
		private bool _updateIsRequired = true;

		private NDistributorList()
		{
			Distributors = new Dictionary<int, NDistributor>();
		}

		public static NDistributorList Instance
		{
			get
			{
				// Created lazily on first access, with no locking; the same object is returned
				// from then on.
				NDistributorList lst = _list ?? (_list = new NDistributorList());
				try
				{
					lst.UpdateDistributorList();
				}
				catch (Exception ex)
				{
					Utilities.WriteToLog("Failed to initialize distributor list. Reason: " + ex.Message);
				}

				return lst;
			}
		}

		public NDistributor GetDistributor(int distributorId)
		{
			// An unknown id gets a placeholder with no activation service and the enum's default
			// method. The placeholder is stored, so repeated calls return the same object.
			if (Distributors.ContainsKey(distributorId))
			{
				return Distributors[distributorId];
			}
			else
			{
				NDistributor distributor = new NDistributor(distributorId);
				Distributors.Add(distributorId, distributor);
				return distributor;
			}
		}

		public void UpdateDistributorList()
		{
			if (_updateIsRequired == false)
			{
				return;
			}

			// Replaced before the download, so a failed download leaves an empty table and drops
			// any placeholders added earlier.
			Distributors = new Dictionary<int, NDistributor>();
			string distributors;
			Exception ex;
			Connection.EConnectionStatus status = Connection.Instance.ConnectReceive("http://distributors.example/distributor_hosts.txt", out distributors, out ex);

			if (status == Connection.EConnectionStatus.NoInternet ||
			    status == Connection.EConnectionStatus.Failed)
			{
				throw new Exception("Failed to update distributor list", ex);
			}

			// Each line should hold id, address and method separated by tabs; fields 12, host and
			// 3 give id 12 and method value 3. Lines with fewer than three fields, or with a
			// non-numeric id or method, are skipped, and extra fields are ignored. A trailing
			// carriage return left by the newline split still parses, because int.TryParse allows
			// trailing white space.
			string[] distributorLines = distributors.Split('\n');
			foreach (string distributorLine in distributorLines)
			{
				string[] distributorParameters = distributorLine.Split('\t');
				if (distributorParameters.Length >= 3)
				{
					int id;
					bool success = int.TryParse(distributorParameters[0], out id);
					if (success == true)
					{
						string address = distributorParameters[1];
						NActivationMethods activationMethod = NActivationMethods.NotAllowed;
						int method;
						success = int.TryParse(distributorParameters[2], out method);
						if (success == true)
						{
							// Maps the number to the enum member with that value; a number that
							// matches no member leaves NotAllowed.
							foreach (NActivationMethods value in Enum.GetValues(typeof(NActivationMethods)))
							{
								if ((int)value == method)
								{
									activationMethod = value;
									break;
								}
							}

							NDistributor distributor = new NDistributor(id, address, activationMethod);
							// A repeated id makes Add throw, which ends the update with the flag
							// still set.
							Distributors.Add(id, distributor);
						}
					}
				}
			}

			_updateIsRequired = false;
		}
	}
	#endregion
}
