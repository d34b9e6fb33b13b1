using System.Collections.Generic;
using System.IO;

namespace Neurotec
{
	/// <summary>
	/// Protection governor driver class.
	/// </summary>
   	public class NPgd
	{
		/// <summary>
		/// These keys are case-insensitive because ReadConfig upper-cases each key and ReturnKey
		/// upper-cases the name it looks up.
		/// </summary>
		protected internal const string LicenseFile = "LicenseFile";
		protected internal const string Mode = "Mode";
		protected internal const string LicenseType = "LicenseType";
		protected internal const string Address = "Address";
		protected internal const string Port = "Port";
		protected internal const string BroadcastConfig = "BroadcastConfig";
		protected internal const string BroadcastConfigPort = "BroadcastConfigPort";
		protected internal const string BroadcastServerGroup = "BroadcastServerGroup";
		protected internal const string BroadcastAddress = "BroadcastAddress";
		protected internal const int DefaultPort = 5000;
		protected internal const string DefaultAddress = "0.0.0.0";
		protected internal const string DefaultBroadcastServerGroup = "default";
		protected internal const string DefaultBroadcastServerAddress = "255.255.255.255";
		protected internal const int DefaultBroadcastPort = 16669;

        private string _pathToPg = string.Empty;

		/// <summary>
		/// Initializes a new instance of NPgd class.
		/// </summary>
		/// <param name="path">Location of protection governor</param>
		public NPgd(string path)
		{
			_pathToPg = path;
		}

		/// <summary>
		/// ReadPgFile and SavePgFile use whatever path is set when they are called.
		/// </summary>
		public string Path
		{
			get { return _pathToPg; }
            set { _pathToPg = value; }
		}

		/// <summary>
		/// Read configuration file.
        /// </summary>
        /// <param name="path">Path to file</param>
        /// <param name="conf">List of loaded properties and their values</param>
        /// <param name="licenses">List of licenses</param>
        private static void ReadConfig(string path, out Dictionary<string, string> conf, out List<string> licenses)
        {
            // Text after '#' is dropped before the line is parsed, so "Mode = server # note"
            // stores MODE = "server". Lines without '=' are ignored. A repeated key keeps its last
            // value, but every LicenseFile line is kept, in file order.
            conf = new Dictionary<string, string>();
            licenses = new List<string>();

            using (var reader = new StreamReader(path))
            {
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    if (line == null)
                        break;
                    int toRemove = line.IndexOf('#');
                    if (toRemove >= 0)
                    {
                        line = line.Remove(toRemove, line.Length - toRemove);
                    }
                    if (line.IndexOf('=') >= 0)
                    {
                        // Only the pieces before and after the first '=' are used, so "A=b=c"
                        // stores "b" under "A".
                        var temp = line.Split('=');
                        if (temp[0].Trim().ToUpper().Equals(NPgd.LicenseFile.ToUpper()))
                        {
                            licenses.Add(temp[1].Trim());
                        }
                        else
                        {
                            conf[temp[0].Trim().ToUpper()] = temp[1].Trim();
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Gets the value of property.
		/// Example conf = [{"MODE", "server"}],
		/// ReturnKey(conf, "mode"); //Returns "server"
		/// ReturnKey(conf, "invalid"); //Returns null
		/// </summary>
		/// <param name="conf">List of properties and their values</param>
		/// <param name="name">Name of property</param>
		/// <returns>Value of the property or null if the property does not exist.</returns>
		private static string ReturnKey(Dictionary<string, string> conf, string name)
		{
			string val;
			// Stored keys are upper-case, so the name is upper-cased to match.
			if (!conf.TryGetValue(name.ToUpper(), out val)) return null;
			return val;
		}

		/// <summary>
		/// Reads the system license (pg) file.<para />
        /// Exceptions can be caused if read or write is restricted on the file.
		/// </summary>
		/// <returns>The mode in which the application should be run (as stated in the pg file).</returns>
		public NPgdLicensingType ReadPgFile()
		{
			if (!File.Exists(_pathToPg))
				throw (new FileNotFoundException("Failed to read file. File does not exist."));
            // These defaults stand when the file omits a key.
            NPgdMode configurationMode = NPgdMode.single;
            
            NPgdLicenseType licenseType = NPgdLicenseType.SingleComputerLicense;
			string networkAddress = DefaultAddress;
			int port = DefaultPort;

            NPgdBroadcastConfig broadcastConfig = NPgdBroadcastConfig.Disabled;
            int broadcastConfigPort = DefaultBroadcastPort;
            string broadcastServerGroup = DefaultBroadcastServerGroup;
            string broadcastServerAddress = DefaultBroadcastServerAddress;

            Dictionary<string, string> conf;
            List<string> licenses;
			ReadConfig(_pathToPg, out conf, out licenses);

            string val;
            // configurationMode
            try
            {
                // This parse is case-sensitive, so the value must match an NPgdMode name exactly.
                // A value that does not parse falls back to single mode.
                val = ReturnKey(conf, Mode);
                if (val != null) configurationMode = (NPgdMode)System.Enum.Parse(typeof(NPgdMode), val);
            }
            catch { configurationMode = NPgdMode.single;}

			// Decide on what to return based on mode
			if (configurationMode == NPgdMode.single)
			{
				return new NPgdSingle(licenses);
			}
			if (configurationMode == NPgdMode.dongle)
			{
				NPgdDongle driver = new NPgdDongle();
				driver.Licenses.AddRange(licenses);
				return driver;
			}
            // Gateway and server modes share the address, broadcast and port settings.
            if (configurationMode == NPgdMode.gateway || configurationMode == NPgdMode.server)
			{
				try
				{
					val = ReturnKey(conf, LicenseType);
					if (val != null) licenseType = (NPgdLicenseType)System.Enum.Parse(typeof(NPgdLicenseType), val);
				}
				catch { }
				try
				{
					val = ReturnKey(conf, Address);
                    if (val != null) networkAddress = val;

                    val = ReturnKey(conf, BroadcastServerGroup);
                    if (val != null) broadcastServerGroup = val;

                    val = ReturnKey(conf, BroadcastAddress);
                    if (val != null) broadcastServerAddress = val;

                    val = ReturnKey(conf, BroadcastConfig);
                    // Only the exact text "1" enables broadcast. Any other value disables it.
                    if (val != null) broadcastConfig = val.Equals("1") ? NPgdBroadcastConfig.Enabled : NPgdBroadcastConfig.Disabled;
				}
				catch
				{
					// In this branch, gateway mode defaults broadcast to enabled and server mode
					// defaults it to disabled.
					broadcastConfig = (configurationMode == NPgdMode.gateway ? NPgdBroadcastConfig.Enabled : NPgdBroadcastConfig.Disabled);
				}
				val = ReturnKey(conf, Port);
				if (val != null && !int.TryParse(val, out port)) port = DefaultPort;
                val = ReturnKey(conf, BroadcastConfigPort);
                if (val != null && !int.TryParse(val, out broadcastConfigPort)) broadcastConfigPort = DefaultBroadcastPort;
				if (configurationMode == NPgdMode.server)
				{
					NPgdServer driver = new NPgdServer(networkAddress, port, broadcastConfig, broadcastConfigPort, broadcastServerGroup, broadcastServerAddress);
					driver.Licenses.AddRange(licenses);
					return driver;
				}
                // The gateway driver gets the license type but not the LicenseFile entries.
                return new NPgdGateway(networkAddress, port, licenseType, broadcastConfig, broadcastConfigPort, broadcastServerGroup, broadcastServerAddress);
			}
            // Any other mode gives null, so callers must handle a null result.
            return null;
		}

		/// <summary>
		/// Writes product configuration details to file <c>Path</c>.<para />
        /// Exseptions can be caused if write is restricted on the file.
		/// </summary>
		/// <param name="product">Product configuration to write.</param>
		public void SavePgFile(NPgdLicensingType product)
		{
			// A null product is rejected before the file is opened.
			if (product == null) throw (new System.ArgumentNullException());
			product.Save(_pathToPg);
		}

	}
}
