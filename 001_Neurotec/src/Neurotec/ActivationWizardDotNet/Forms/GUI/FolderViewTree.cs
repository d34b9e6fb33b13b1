/*
 * Fills a tree-list view with licenses: product licenses from the owner form, grouped under one
 * root node per product type, then one root per dongle serial listing its licenses with positive
 * counts. Setting either the owner or the dongle dictionary rebuilds the whole tree through
 * RefreshView, which clears all nodes inside a BeginUpdate/EndUpdate pair. The owner's product
 * list stays locked while it is read and is unlocked in a finally block. AddNode builds each
 * product row in the EColumns layout and tags it with its license.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Neurotec.Licensing;
using Neurotec.Licensing.Domain.Misc;

namespace Neurotec.ActivationWizardDotNet.Forms.GUI
{
	public class FolderViewTree: CommonTools.TreeListView
	{
		MainForm _productListOwner = null;
		public MainForm ProductListOwner
		{
			get
			{
				return _productListOwner;
			}
			set
			{
				_productListOwner = value;
				// Every assignment, null included, rebuilds the tree; a null owner just leaves out
				// the product groups.
				RefreshView();
			}
		}

		Dictionary<string, NDongleLicenseList> _dongleList = null;
		public Dictionary<string, NDongleLicenseList> DongleList
		{
			get
			{
				return _dongleList;
			}
			set
			{
				_dongleList = value;
				RefreshView();
			}
		}

		/// <summary>
		/// Values are column indexes used by AddNode; dongle rows write indexes 0 to 2 directly,
		/// which are Name, LicenseType and AdditionalInfo.
		/// </summary>
		public enum EColumns
		{
			Name = 0,
			LicenseType,
			AdditionalInfo,
			Path,
			Size,
			CreatedTime
		}

		public virtual void RefreshView()
		{
			try
			{
				BeginUpdate();

				Nodes.Clear();

				NLicenseList list = null;
				// The lock is taken only when an owner exists, and the unlock in the finally block
				// checks the same field.
				if (_productListOwner != null)
					list = _productListOwner.LockProductList();
				try
				{
					if (list != null)
					{
						string[] typeNames = Enum.GetNames(typeof(NProductType));

						// One bucket per type name; each product goes into the bucket at index
						// (int)ProductType, so that value must be below the name count, or the
						// exception is logged below and the tree stays partly filled.
						ArrayList fullList = new ArrayList();
						for (int i = 0; i < typeNames.Length; i++)
							fullList.Add(new NLicenseList());

						for (int i = 0; i < list.Count; i++)
						{
							NLicense product = list[i];
							((NLicenseList)fullList[(int)product.ProductType]).Add(product);
						}
						for (int i = 0; i < fullList.Count; i++)
						{
							NLicenseList listForProdType = (NLicenseList)fullList[i];
							// Types with no products get no group node.
							if (listForProdType.Count != 0)
							{
								CommonTools.Node node = new CommonTools.Node();
								node[0] = typeNames[i];
								node.Expanded = true;
								Nodes.Add(node);
								foreach (NLicense product in listForProdType)
									AddNode(product, node);
							}
						}
					}
				}
				finally
				{
					if (_productListOwner != null)
						_productListOwner.UnlockProductList();
				}

				if (_dongleList != null)
				{
					foreach (KeyValuePair<string, NDongleLicenseList> dongleSerialLicenses in _dongleList)
					{
						CommonTools.Node nodeDongle = new CommonTools.Node();
						nodeDongle[0] = dongleSerialLicenses.Key;
						Nodes.Add(nodeDongle);
						foreach (KeyValuePair<NLicenseName, int> licenseCount in dongleSerialLicenses.Value)
						{
							// Zero or negative counts are skipped, but the dongle node was already
							// added, so it may end up with no children.
							if (licenseCount.Value > 0)
							{
								CommonTools.Node nodeLicense = new CommonTools.Node();

								nodeLicense[0] = licenseCount.Key.LongName;
								nodeLicense[1] = "Dongle";
								nodeLicense[2] = licenseCount.Value.ToString();
								nodeDongle.Nodes.Add(nodeLicense);
							}
						}
						nodeDongle.ExpandAll();
					}
				}
			}
			catch (Exception ex)
			{
				// Failures are logged, not rethrown; EndUpdate still runs in the finally block.
				Utilities.WriteToLog("Failed to refresh the license list. Reason: {0}", ex);
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>
		/// Joins the short date and short time of the path's creation time with a space, both in
		/// the current culture.
		/// </summary>
		private static string GetCreatedTime(string path)
		{
			string r;
			DateTime creationDate = Directory.GetCreationTime(path);
			r = creationDate.ToShortDateString();
			r += string.Format(" {0}", Directory.GetCreationTime(path).ToShortTimeString());
			return r;
		}

		protected virtual void AddNode(NLicense product, CommonTools.Node parent)
		{
			CommonTools.Node node = new CommonTools.Node();

			node[(int)EColumns.Size] = null;

			node[(int)EColumns.Name] = product.LicenseName;

			// For a missing file, the path is marked and time and size show "N/A".
			if (File.Exists(product.Path))
			{
				node[(int)EColumns.Path] = product.Path;
				node[(int)EColumns.CreatedTime] = GetCreatedTime(product.Path);
				node[(int)EColumns.Size] = GetSizeString(product.License.Length);
			}
			else
			{
				node[(int)EColumns.Path] = product.Path + " (" + "Failed to read file. File does not exist." + ")";
				node[(int)EColumns.CreatedTime] = "N/A";
				node[(int)EColumns.Size] = "N/A";
			}

			// NAddOnLicense products are labelled file licenses, all others single-PC licenses.
			string fileLicense = (product as NAddOnLicense) != null ? "File license: " : "Single PC license: ";
			node[(int)EColumns.LicenseType] = fileLicense
				  + (product.SerialNumber != null ? product.SerialNumber.LicenseName.LongName : "N/A");

			if ((product as NAddOnLicense) != null)
				node[(int)EColumns.AdditionalInfo] = string.Format("License: {0}, ReferenceId: {1}",
					((NAddOnLicense)product).LicenseText, ((NAddOnLicense)product).ReferenceId);
			else
				node[(int)EColumns.AdditionalInfo] = string.Format("Distributor: {0}, Serial number: {1}",
					product.SerialNumber != null ? product.SerialNumber.Distributor.Id.ToString() : "N/A",
					product.SerialNumber != null ? product.SerialNumber.SequenceNumber.ToString() : "N/A");

			// The icon index is the numeric result of CheckIsValid, and Tag keeps the license
			// object on the node.
			node.ImageId = (int)product.CheckIsValid();
			node.Tag = product;

			parent.Nodes.Add(node);
		}

		private static string GetSizeString(long size)
		{
			// A negative length gives an empty string; a length of 2048 gives "2048 B".
			if (size < 0)
				return string.Empty;
			return string.Format("{0} B", size);
		}
	}
}
