/*
 * Wraps a Windows service that hosts the activation service, and lets callers find, install,
 * start, stop, remove and describe it through WindowsServices calls. QueryExisting builds a
 * governor for each of two fixed service names that is installed, and records that service's
 * running process. Create instead installs the service from a given executable path. _service
 * holds the process found at construction or after Start. GetInfo reads that process's executable
 * location and version data, plus the pgd.conf file beside it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

using Neurotec.LicenseCommon;

namespace Neurotec.ActivationWizardDotNet.Misc.Entities
{
	/// <summary>
	/// System protection governor.
	/// </summary>
   	public class NProtectionGovernor
	{
		public const string DescriptionPgTrial = "Neurotechnology Activation Service (Trial)";
		public const string DescriptionPgPc    = "Neurotechnology Activation Service (PC)";
		public const string DescriptionPgOld   = "Neurotechnology Activation Service (OLD)";

		/// <summary>
		/// Process of the running service, or null when the service had no process id at lookup, in
		/// which case GetInfo returns an empty string. It is refreshed only by the name-only
		/// constructor and by Start.
		/// </summary>
		private Process _service;
		private readonly string _serviceName;
		private readonly string _path;

		private NProtectionGovernor(string serviceName)
		{
			_serviceName = serviceName;
			_service = FindProcess(serviceName);
		}

		/// <summary>
		/// Installs the service if it is missing but leaves _service null, so GetInfo returns empty
		/// until Start is called.
		/// </summary>
		private NProtectionGovernor(string serviceName, string path)
		{
			_serviceName = serviceName;
			_path = path;
			Install();
		}

		public bool IsObsolete
		{
			// True only for the first of the two names probed by QueryExisting.
			get { return _serviceName == "Neurotechnologija"; }
		}

		private static Process FindProcess(string serviceName)
		{
			WindowsServices.ServiceStatusProcess stat;
			WindowsServices.QueryServiceStatus(serviceName, out stat);
			// A process id of zero means no process is attached to the service, for example while
			// it is stopped, so no Process lookup is attempted.
			if (stat.ProcessId != 0)
			{
				return Process.GetProcessById((int)stat.ProcessId);
			}
			return null;
		}


		/// <summary>
		/// Query for existing governors.
		/// </summary>
		/// <returns>Array of installed governors</returns>
        public static NProtectionGovernor[] QueryExisting()
        {
			// Names are probed in this order, so the returned array keeps this order and holds
			// zero, one or two governors.
			string[] serviceNames = { "Neurotechnologija", "Briradex" };
			var list = new System.Collections.Generic.List<NProtectionGovernor>();
            foreach (string name in serviceNames)
                if (WindowsServices.IsServiceInstalled(name))
				list.Add(new NProtectionGovernor(name));
			return list.ToArray();
		}

		/// <summary>
		/// Initializes NProtectionGovernor class.
		/// </summary>
		/// <param name="serviceName">Name of the service</param>
		/// <param name="path">Path to service</param>
		/// <returns>Instance of NProtectionGovernor</returns>
		public static NProtectionGovernor Create(string serviceName, string path)
        {
			return new NProtectionGovernor(serviceName, path);
        }

		public void Install()
		{
			if (!WindowsServices.IsServiceInstalled(_serviceName))
				WindowsServices.InstallService(_serviceName, "Neurotechnology activation service", _path);
		}

        public void Start()
        {
            // Install runs first so that Start also works on a removed service, and the process is
            // looked up again afterwards so that GetInfo sees the new process.
            Install();
            WindowsServices.StartService(_serviceName);
			_service = FindProcess(_serviceName);
        }

        public void Stop()
        {
            if (!WindowsServices.IsServiceInstalled(_serviceName)) return; 
            WindowsServices.StopService(_serviceName);
            WindowsServices.ServiceStatus status;
			// Polls every 500 ms with no timeout, so this call blocks until the service reports
			// that it has stopped.
			do
			{
                System.Threading.Thread.Sleep(500);
                status = WindowsServices.QueryServiceStatus(_serviceName);
            } while (status != WindowsServices.ServiceStatus.ServiceStopped);
        }

        public void Remove()
        {
            if (!WindowsServices.IsServiceInstalled(_serviceName)) return;
            WindowsServices.RemoveService(_serviceName);
        }

		public WindowsServices.ServiceStatus GetStatus()
		{
            // An absent service is reported as stopped instead of raising an error.
            if (!WindowsServices.IsServiceInstalled(_serviceName)) return WindowsServices.ServiceStatus.ServiceStopped;
            return WindowsServices.QueryServiceStatus(_serviceName);
        }

        public string GetInfo()
        {
            if (_service == null) return string.Empty;
            // Reads the service process's main module; errors here are not caught, unlike errors
            // from the config-file read below.
            string exePath = _service.MainModule.FileName;
            string folderPath = Path.GetDirectoryName(exePath);
            if (folderPath == null) throw new Exception("Failed to find path to module");
            string pgdConfPath = Path.Combine(folderPath, "pgd.conf");
            var strBld = new StringBuilder();
            strBld.AppendFormat("Location: {0}{1}  Created: {2}{3}", exePath, Environment.NewLine, File.GetLastWriteTime(exePath), Environment.NewLine);
            FileVersionInfo version = FileVersionInfo.GetVersionInfo(exePath);
            strBld.AppendFormat("  Company: {0}{1}  Version: {2}{3}  Description: {4}{5}  Copyright: {6}{7}"
              + "  Service status: {8}{9}{9}", version.CompanyName, Environment.NewLine, version.FileVersion.Replace(',', '.'),
              Environment.NewLine, version.FileDescription, Environment.NewLine, version.LegalCopyright, Environment.NewLine, this.GetStatus(), Environment.NewLine);
            strBld.AppendFormat("Configuration file (pgd.conf): ");
            try
            {
                if (!File.Exists(pgdConfPath))
                {
                    strBld.AppendLine("Not found");
                }
                else
                {
                    string conf = string.Empty;
                    using (var reader = new StreamReader(pgdConfPath))
                    {
                        // Each line is prefixed with a newline, so the text begins with a line
                        // break after the heading. An empty file leaves conf empty and triggers
                        // the fallback message.
                        while (!reader.EndOfStream)
                            conf += Environment.NewLine + reader.ReadLine();
                        if (conf == string.Empty)
						conf = "pgd.conf file not found!" + Environment.NewLine;
                    conf += Environment.NewLine;
                    }
                    strBld.Append(conf);
                }
            }
            catch (Exception ex)
            {
                strBld.AppendFormat("Error occured while quering information! Reason: {0}{1}", ex.Message, Environment.NewLine);
            }
			return strBld.ToString();
        }
	}
}
