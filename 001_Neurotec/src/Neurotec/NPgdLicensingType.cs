/*
 * Models the licensing configuration for single-computer, dongle, server and gateway modes, and
 * writes each one as a text file of "Key = Value" lines. Save overwrites the file, writes the Mode
 * line first using the enum name, then only the settings that differ from their defaults, and the
 * LicenseFile lines last. Server and gateway share their port and broadcast settings through
 * NPgdSgBase, whose SerializeInfo writes the non-default ones after the address line.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Neurotec
{
	public abstract class NPgdLicensingType
	{
		#region Public Properties

		public NPgdMode Mode { get; protected set; }

		/// <summary>
		/// NPgdSingle's constructor may replace this with the caller's list or with null; each Save
		/// skips the license lines when it is null.
		/// </summary>
		public List<string> Licenses { get; protected set; }

		public abstract void Save(string path);

		#endregion

		#region Constructors

		protected NPgdLicensingType(NPgdMode mode)
		{
			Licenses = new List<string>();
			Mode = mode;
		}

		#endregion
	}

	#region NPgdSingle

	public class NPgdSingle : NPgdLicensingType
	{
		#region Public Fields

		/// <summary>
		/// The single mode always reports this license type.
		/// </summary>
		private const NPgdLicenseType _licenseType = NPgdLicenseType.SingleComputerLicense;

		#endregion

		#region Public Properties

		public NPgdLicenseType LicenseType { get { return _licenseType; } }

		#endregion

		#region Constructors

		public NPgdSingle()
			: this(new List<string>()) { }

		public NPgdSingle(List<string> licenses)
			: base(NPgdMode.single)
		{
			// Uses the caller's list directly, so later changes to that list show up in what Save
			// writes.
			Licenses = licenses;
		}

		#endregion

		#region Public Methods

		public override void Save(string path)
		{
			// Opened with append set to false, so each Save replaces the whole file.
			using (StreamWriter sw = new StreamWriter(path, false))
			{
				sw.WriteLine("{0} = {1}", "Mode", Enum.GetName(typeof(NPgdMode), Mode));
				if (LicenseType != NPgdLicenseType.SingleComputerLicense)
				{
					sw.WriteLine("{0} = {1}", "LicenseType", Enum.GetName(typeof(NPgdLicenseType), LicenseType));
				}
				if (Licenses != null)
				{
					foreach (string licenseFile in Licenses)
					{
						sw.WriteLine("{0} = {1}", "LicenseFile", licenseFile);
					}
				}
			}
		}

		#endregion
	}

	#endregion

	#region NPgdDongle

	public class NPgdDongle : NPgdLicensingType
	{
		#region Constructors

		public NPgdDongle()
			: base(NPgdMode.dongle) { }

		#endregion

		#region Public Methods

		public override void Save(string path)
		{
			using (StreamWriter sw = new StreamWriter(path, false))
			{
				sw.WriteLine("{0} = {1}", "Mode", Enum.GetName(typeof(NPgdMode), Mode));
				if (Licenses != null)
				{
					foreach (string licenseFile in Licenses)
					{
						sw.WriteLine("{0} = {1}", "LicenseFile", licenseFile);
					}
				}
			}
		}

		#endregion
	}
	#endregion

	#region NPgdSgBase

	public abstract class NPgdSgBase : NPgdLicensingType
	{
		#region Public Properties

		public string Address { get; set; }

		public int Port { get; set; }

		public NPgdBroadcastConfig BroadcastConfig { get; set; }

		public int BroadcastPort { get; set; }

		public string BroadcastServerGroup { get; set; }

		public string BroadcastServerAddress { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// SerializeInfo treats these values as unwritten defaults. Changing one here without
		/// changing the matching check there would make it write that setting.
		/// </summary>
		protected NPgdSgBase(NPgdMode mode)
			: base(mode)
		{
			BroadcastServerAddress = "255.255.255.255";
			BroadcastServerGroup = "default";
			BroadcastPort = NPgd.DefaultBroadcastPort;
			BroadcastConfig = NPgdBroadcastConfig.Disabled;
			Port = NPgd.DefaultPort;
			Address = string.Empty;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Writes each value only when it differs from the constructor default; a Port equal to
		/// NPgd.DefaultPort, for example, writes nothing. The two string properties must not be
		/// null, because Equals is called on them.
		/// </summary>
		protected void SerializeInfo(StreamWriter writer)
		{
			if (Port != NPgd.DefaultPort)
			{
				writer.WriteLine("{0} = {1}", "Port", Port);
			}
			if (BroadcastConfig != NPgdBroadcastConfig.Disabled)
			{
				// Written as the enum's integer value, unlike Mode and LicenseType, which are
				// written by name.
				writer.WriteLine("{0} = {1}", "BroadcastConfig", (int)BroadcastConfig);
			}
			if (BroadcastPort != NPgd.DefaultBroadcastPort)
			{
				// The broadcast port goes under the key BroadcastConfigPort, and the broadcast
				// address below goes under BroadcastAddress.
				writer.WriteLine("{0} = {1}", "BroadcastConfigPort", BroadcastPort);
			}
			if (!BroadcastServerGroup.Equals("default"))
			{
				writer.WriteLine("{0} = {1}", "BroadcastServerGroup", BroadcastServerGroup);
			}
			if (!BroadcastServerAddress.Equals("255.255.255.255"))
			{
				writer.WriteLine("{0} = {1}", "BroadcastAddress", BroadcastServerAddress);
			}
		}

		#endregion
	}

	#endregion

	#region NPgdServer

	public class NPgdServer : NPgdSgBase
	{
		#region Constructors

		public NPgdServer()
			: base(NPgdMode.server)
		{
			// Replaces the base's empty address with the server default, which Save leaves out of
			// the file.
			Address = "0.0.0.0";
		}

		public NPgdServer(string address)
			: this() { Address = address; }

		public NPgdServer(int port)
			: this() { Port = port; }

		/// <summary>
		/// Chains through the address constructor and the parameterless one, so all defaults are
		/// set first and then overwritten.
		/// </summary>
		public NPgdServer(string address, int port)
			: this(address) { Port = port; }

		public NPgdServer(string address,
						  int port,
						  NPgdBroadcastConfig brdConfig,
						  int brdPort,
						  string brdServerGroup,
						  string brdAddress)
			: this(address, port)
		{
			BroadcastConfig = brdConfig;
			BroadcastPort = brdPort;
			BroadcastServerGroup = brdServerGroup;
			BroadcastServerAddress = brdAddress;
		}

		#endregion

		#region Public Methods

		public override void Save(string path)
		{
			using (StreamWriter sw = new StreamWriter(path, false))
			{
				sw.WriteLine("{0} = {1}", "Mode", Enum.GetName(typeof(NPgdMode), Mode));
				// Address must not be null here, because Equals is called on it.
				if (!Address.Equals("0.0.0.0"))
				{
					sw.WriteLine("{0} = {1}", "Address", Address);
				}
				SerializeInfo(sw);
				if (Licenses != null)
				{
					foreach (string licenseFile in Licenses)
					{
						sw.WriteLine("{0} = {1}", "LicenseFile", licenseFile);
					}
				}
			}
		}

		#endregion
	}

	#endregion

	#region NPgdGateway

	public class NPgdGateway : NPgdSgBase
	{
		#region Public Properties

		public NPgdLicenseType LicenseType { get; set; }

		#endregion

		#region Constructors

		public NPgdGateway()
			: base(NPgdMode.gateway)
		{
			LicenseType = NPgdLicenseType.SingleComputerLicense;
			// Gateways default to broadcast enabled, so SerializeInfo writes a BroadcastConfig
			// line unless it is set back to Disabled.
			BroadcastConfig = NPgdBroadcastConfig.Enabled;
		}

		public NPgdGateway(string address)
			: this() { Address = address; }

		public NPgdGateway(string address, NPgdLicenseType licenseType)
			: this() { Address = address; LicenseType = licenseType; }

		public NPgdGateway(string address, int port)
			: this(address) { Port = port; }

		public NPgdGateway(string address, int port, NPgdLicenseType licenseType)
			: this(address, port) { LicenseType = licenseType; }

		public NPgdGateway(string address,
						   int port,
						   NPgdBroadcastConfig brdConfig,
						   int brdPort,
						   string brdServerGroup,
						   string brdAddress)
			: this(address, port)
		{
			BroadcastConfig = brdConfig;
			BroadcastPort = brdPort;
			BroadcastServerGroup = brdServerGroup;
			BroadcastServerAddress = brdAddress;
		}

		public NPgdGateway(string address,
						   int port,
						   NPgdLicenseType licenseType,
						   NPgdBroadcastConfig brdConfig,
						   int brdPort,
						   string brdServerGroup,
						   string brdAddress)
			: this(address, port, brdConfig, brdPort, brdServerGroup, brdAddress)
		{
			// Chains through the broadcast constructor, then sets the license type last.
			LicenseType = licenseType;
		}

		#endregion

		#region Public Methods

		public override void Save(string path)
		{
			using (StreamWriter sw = new StreamWriter(path, false))
			{
				sw.WriteLine("{0} = {1}", "Mode", Enum.GetName(typeof(NPgdMode), Mode));
				// Written by enum name, and only when the license type is not single-computer.
				if (LicenseType != NPgdLicenseType.SingleComputerLicense)
				{
					sw.WriteLine("{0} = {1}", "LicenseType", Enum.GetName(typeof(NPgdLicenseType), LicenseType));
				}
				// A gateway keeps the base's empty address as its default, so Address is written
				// only when it is non-empty.
				if (!Address.Equals(string.Empty))
				{
					sw.WriteLine("{0} = {1}", "Address", Address);
				}
				SerializeInfo(sw);
				if (Licenses != null)
				{
					foreach (string licenseFile in Licenses)
					{
						sw.WriteLine("{0} = {1}", "LicenseFile", licenseFile);
					}
				}
			}
		}

		#endregion
	}

	#endregion
}
