/*
 * Keeps the wizard's settings in an XML file named after the running application, through one
 * shared instance. The constructor creates the settings writer and calls Load, which reads the
 * product folder list, caches the hardware ID and gives Connection a proxy built from the stored
 * settings. Proxy values go straight through the writer, while the folder list stays in memory
 * until Save. Static helpers list and store .lic files in the application folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Neurotec.Licensing.Domain.Misc;
using Neurotec.LicenseCommon;

namespace Neurotec.ActivationWizardDotNet 
{
	public class ProjectSettings: Singleton<ProjectSettings> 
	{
		#region private fields

		/// <summary>
		/// Used when the settings file has no UseProxy entry.
		/// </summary>
		private const bool DefaultUseProxy = false;
		private bool _isLoaded = false;
		private readonly AppSettingsWriter _props;
        private NHardwareId _id = null;
		private readonly List<string> _productFolders = new List<string>();

		#endregion

		#region constructor

		public ProjectSettings()
		{
            _props = new AppSettingsWriter(string.Format("{0}.Settings.xml", Utilities.GetCurrentApplicationName()));
			Load();
		}
		#endregion


		#region public methods
        
        public string GetLocationPathPrefix()
        {
            // Any executable path without "Win64_x64" in it falls back to the 32-bit prefix.
            return Utilities.GetCurrentApplicationFilePath().Contains("Win64_x64") ? "Win64_x64" : "Win32_x86";
        }

		public void Load()
		{
			// Later calls return early, so the file is not reread and the proxy is not reassigned.
			if (_isLoaded)
			{
				return;
			}
			_isLoaded = false;
			_props.Load();
			_productFolders.Clear();
			string folders = _props.GetProperty("ProductFolders", string.Empty);
			if (folders != string.Empty)
			{
				// Save ends every folder with ';', so RemoveEmptyEntries drops the trailing empty
				// piece: "A;B;" gives A and B.
				string[] split = folders.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				_productFolders.AddRange(split);
			}

            try
            {
                // Failure is ignored so loading still completes; the HardwareId getter tries again
                // and lets its exception through.
                _id = NHardwareId.Current;
            }
            catch 
            {
            }

			// The proxy is computed once here; later changes to the proxy properties do not reach
			// Connection through this class.
			Connection.Instance.WebProxy = GetProxy;
			_isLoaded = true;
		}

		public void Save()
		{
			if (!_isLoaded)
			{
				return;
			}

			StringBuilder folders = new StringBuilder();
			foreach (string folder in _productFolders)
			{
				folders.AppendFormat("{0};", folder);
			}
			_props.SetProperty("ProductFolders", folders.ToString());

			_props.Save();
		}

		public static string[] LoadLicensesFromStandardFolder()
		{
            string currentDir = Utilities.GetCurrentApplicationLocation();
			string[] files = Directory.GetFiles(currentDir, string.Format("*.{0}", "lic"));

			return files;
		}

        /// <summary>
        /// Tries to save selected license to the application folder.
        /// </summary>
        /// <param name="license">License to save.</param>
        /// <returns>Boolean indicating if license was saved.</returns>
        public static bool SaveActivatedLicenseToStandardFolder(NLicense license)
        {
            if (license == null)
            {
                throw new ArgumentNullException("license");
            }

            string standardDirectory = Utilities.GetCurrentApplicationLocation();
            // With no license name nothing is written, yet the method still reports success.
            if (license.SerialNumber.LicenseName != null)
            {
                string licensePath = PathValidation.CleanPath(string.Format("{0}{1}.{2}", standardDirectory,
                                                                            PathValidation.CleanFileName(license.SerialNumber.LicenseName.ShortName),
                                                                            "lic"));
                // An existing file is not overwritten silently: the user picks a target, and
                // cancelling returns false.
                if (File.Exists(licensePath))
                {
                    SaveFileDialog dlg = new SaveFileDialog
                    {
                        InitialDirectory = standardDirectory,
                        Filter = string.Format("License files|*.{0}|All files|*.*", "lic"),
                        FileName = license.SerialNumber.LicenseName.ShortName
                    };
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // The extension is added only when the name does not already end in ".lic".
                        // For example, "Key" becomes "Key.lic".
                        license.Save(!dlg.FileName.EndsWith(".lic") ? string.Format("{0}.{1}", dlg.FileName, "lic") : dlg.FileName);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    license.Save(licensePath);
                }
            }

            return true;
        }
		#endregion

		#region public properties

		public bool UseProxy
		{
			get { return _props.GetProperty("UseProxy", DefaultUseProxy); }
			set { _props.SetProperty("UseProxy", value); }
		}

        public NHardwareId HardwareId
        {
            get
            {
                if (_id != null)
                {
                    return _id;
                }

                _id = NHardwareId.Current;
                return _id;
            }
        }

		/// <summary>
		/// Callers change this live list directly; the edits persist only when Save is called.
		/// </summary>
		public List<string> ProductFolders
		{
			get { return _productFolders; }
		}

		public string ProxyAddress
		{
			get { return _props.GetProperty("ProxyAddress", string.Empty); }
			set { _props.SetProperty("ProxyAddress", value); }
		}

		public string ProxyDomain
		{
			get { return _props.GetProperty("ProxyDomain", string.Empty); }
			set { _props.SetProperty("ProxyDomain", value); }
		}

		public string ProxyUsername
		{
			get { return _props.GetProperty("ProxyUsername", string.Empty); }
			set { _props.SetProperty("ProxyUsername", value); }
		}

		public string ProxyPassword
		{
			// The password is stored Base64-encoded; the getter decodes it and the setter encodes
			// it.
			get { return Diagnostics.DecodeBase64(_props.GetProperty("ProxyPassword", string.Empty)); }
			set { _props.SetProperty("ProxyPassword", Diagnostics.EncodeBase64(value)); }
		}

		public IWebProxy GetProxy
		{
			get
			{
				// Each call builds a new proxy; null means none, when the setting is off or the
				// address is empty. An address that is not a valid absolute URI makes the Uri
				// constructor throw.
				if (UseProxy && (ProxyAddress != string.Empty))
				{
					Uri proxyUri = new Uri(ProxyAddress);

					WebProxy proxy = new WebProxy
					{
						Address = proxyUri
                    };
                    // Credentials need both a username and a password; the domain is added only
                    // when it is set.
                    if (ProxyUsername != string.Empty && ProxyPassword != string.Empty)
                    {
                        proxy.Credentials = (ProxyDomain != string.Empty) ?
                            new NetworkCredential(ProxyUsername, ProxyPassword, ProxyDomain) :
                            new NetworkCredential(ProxyUsername, ProxyPassword);
                    }

					return proxy;
				}
				return null;
			}
		}

		#endregion
	}
}
