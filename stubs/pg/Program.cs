// Stands in for pg.exe, the activation service that NProtectionGovernor installs and starts from the
// program folder. It runs until it is stopped (SIGTERM, or SIGINT), writes "PG started." and "PG stopped"
// to pgd.log beside it, logs the mode and licence files of pgd.conf beside it, and grants no licence: it
// stands in for a licence server, so in server mode every request on pgd.conf's Address and Port is refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Mono.Unix;
using Mono.Unix.Native;

[assembly: AssemblyTitle("Activation service")]
[assembly: AssemblyDescription("Activation service stand-in; grants no licence")]
[assembly: AssemblyCompany("Activation Wizard stand-ins")]
[assembly: AssemblyProduct("Activation Wizard")]
[assembly: AssemblyCopyright("Copyright (c) Activation Wizard stand-ins")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]

namespace Pg
{
	internal static class Program
	{
		private const string Refusal = "REFUSED No licence is granted by this activation service.";
		private static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
		private static readonly object LogLock = new object();

		private static int Main()
		{
			// The signals are caught before anything is logged, so a stop right after the start is
			// not lost.
			using (var terminate = new UnixSignal(Signum.SIGTERM))
			using (var interrupt = new UnixSignal(Signum.SIGINT))
			{
				Log("PG started.");
				TcpListener listener = null;
				try
				{
					listener = ReadConfiguration();
				}
				catch (Exception ex)
				{
					Log("Failed to read pgd.conf: " + ex.Message);
				}
				UnixSignal.WaitAny(new[] { terminate, interrupt });
				if (listener != null) listener.Stop();
			}
			Log("PG stopped");
			return 0;
		}

		/// <summary>
		/// Logs pgd.conf and, in server mode, starts refusing requests on its address and port.
		/// </summary>
		private static TcpListener ReadConfiguration()
		{
			string path = Path.Combine(Folder, "pgd.conf");
			if (!File.Exists(path))
			{
				Log("Configuration file pgd.conf not found.");
				return null;
			}
			// Keys are case-insensitive and text after '#' is a comment, as the wizard writes them.
			var conf = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			var licenses = new List<string>();
			foreach (string raw in File.ReadAllLines(path))
			{
				string line = raw.Split('#')[0];
				int separator = line.IndexOf('=');
				if (separator < 0) continue;
				string key = line.Substring(0, separator).Trim(), value = line.Substring(separator + 1).Trim();
				if (key.Equals("LicenseFile", StringComparison.OrdinalIgnoreCase)) licenses.Add(value);
				else conf[key] = value;
			}
			string mode;
			if (!conf.TryGetValue("Mode", out mode)) mode = "single";
			Log("Mode: " + mode);
			foreach (string license in licenses)
				Log("License file: " + license + (File.Exists(Path.Combine(Folder, license)) ? string.Empty : " (not found)"));
			Log("No licence is granted.");
			if (!mode.Equals("server", StringComparison.OrdinalIgnoreCase)) return null;

			string address, portText;
			int port;
			if (!conf.TryGetValue("Address", out address)) address = "0.0.0.0";
			if (!conf.TryGetValue("Port", out portText) || !int.TryParse(portText, out port)) port = 5000;
			var listener = new TcpListener(IPAddress.Parse(address), port);
			try
			{
				listener.Start();
			}
			catch (SocketException ex)
			{
				Log(string.Format("Cannot listen on {0}:{1}: {2}", address, port, ex.Message));
				return null;
			}
			Log(string.Format("Listening on {0}:{1}; every licence request is refused.", address, port));
			new Thread(() => Refuse(listener)) { IsBackground = true }.Start();
			return listener;
		}

		/// <summary>
		/// Answers each connection's request line with a refusal until the listener stops.
		/// </summary>
		private static void Refuse(TcpListener listener)
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				using (client)
				{
					try
					{
						client.ReceiveTimeout = 5000;
						NetworkStream stream = client.GetStream();
						string request = new StreamReader(stream).ReadLine();
						var writer = new StreamWriter(stream) { NewLine = "\n" };
						writer.WriteLine(Refusal);
						writer.Flush();
						Log(string.Format("Refused licence request from {0}: {1}", client.Client.RemoteEndPoint, request));
					}
					catch (Exception ex)
					{
						Log("Request failed: " + ex.Message);
					}
				}
			}
		}

		private static void Log(string message)
		{
			lock (LogLock)
			{
				File.AppendAllText(Path.Combine(Folder, "pgd.log"),
					string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, message, Environment.NewLine));
			}
		}
	}
}
