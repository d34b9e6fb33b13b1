/*
 * Sends HTTP GET or POST requests through one shared, lazily created instance and reports the
 * outcome as a status, the response text and any caught exception through out parameters. Both
 * request methods first ask IsInternetPresent, which keeps a cached reachability result and probes
 * again only after more than 60 seconds. A proxy assigned through WebProxy is applied to both
 * request kinds and to the reachability probe. GetIpAddresses is a separate static helper that
 * lists this machine's addresses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Neurotec.LicenseCommon
{
	public class Connection
	{
		/// <summary>
		/// Ok starts at 1, so the default value 0 matches no named status.
		/// </summary>
		public enum EConnectionStatus
		{
			Ok = 1,
			Failed,
			NoInternet
		}
		
		/// <summary>
		/// Format template where {0} is a line break and {1} is the message of the exception thrown
		/// while applying the proxy.
		/// </summary>
		public const string InvalidProxySettings = "Invalid proxy settings.{0}Details: {1}";
		/// <summary>
		/// Minimum number of seconds between two reachability probes in IsInternetPresent.
		/// </summary>
		private const int Timeout = 60;
		
		private IWebProxy _proxy;
		/// <summary>
		/// Starts at today's midnight, so the first IsInternetPresent call probes at once unless it
		/// comes within the first minute after midnight.
		/// </summary>
		private DateTime _lastInternetCheck = DateTime.Today;
		/// <summary>
		/// Reachability is assumed until a probe fails.
		/// </summary>
		private bool _internetPresent = true;
		private static Connection _connection;
		public static Connection Instance
		{
			get
			{
				// Created on first access; every later access returns the same object.
				return _connection ?? (_connection = new Connection());
			}
		}
		
		/// <summary>
		/// When null, requests keep the default proxy that WebRequest gives them.
		/// </summary>
		public IWebProxy WebProxy
		{
			get { return _proxy; }
			set { _proxy = value; }
		}
		
		/// <summary>
		/// Returns NoInternet without sending anything when the cached probe says offline, Ok with
		/// the whole response body on success, and otherwise an error status with ex set; output
		/// stays empty unless the result is Ok.
		/// </summary>
		public EConnectionStatus ConnectReceive(string host, out string output, out Exception ex)
		{
			output = string.Empty;
			ex = null;
			
			if (!IsInternetPresent())
			{
				return EConnectionStatus.NoInternet;
			}
			
			string info;
			// Stays empty if the Uri constructor throws, so a malformed host always ends as
			// Failed, never NoInternet.
			var hostName = string.Empty;
			try
			{
				Uri uri = new Uri(host);
				hostName = uri.Host;
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
				req.Method = "GET";
				req.Credentials = CredentialCache.DefaultCredentials;
				IWebProxy proxy;
				try
				{
					proxy = _proxy;
					if (proxy != null)
						req.Proxy = proxy;
				}
				catch (Exception e)
				{
					ex = new Exception(string.Format(InvalidProxySettings, Environment.NewLine, e.Message));
					return EConnectionStatus.Failed;
				}
				req.ContentType = "application/x-www-form-urlencoded";
				
				using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
				{
					Stream stream = response.GetResponseStream();
					// Throwing here sends control to the outer catch, which turns it into a
					// status.
					if (stream == null) throw new Exception("No respocense found");
					using (StreamReader sr = new StreamReader(stream))
					{
						info = sr.ReadToEnd();
					}
				}
			}
			catch (Exception e)
			{
				ex = e;
				// An exception whose message includes the request's host name is reported as
				// NoInternet; any other exception is reported as Failed.
				return (hostName.Length > 0 && e.Message.Contains(hostName)) ? EConnectionStatus.NoInternet : EConnectionStatus.Failed;
			}
			output = info;
			return EConnectionStatus.Ok;
		}
		
		/// <summary>
		/// Works like ConnectReceive but POSTs msg as the body; a null msg throws inside the try
		/// and so returns an error status with ex set.
		/// </summary>
		public EConnectionStatus ConnectSendReceive(string host, byte[] msg, out string output, out Exception ex)
		{
			output = string.Empty;
			ex = null;
			
			if (!IsInternetPresent())
			{
				return EConnectionStatus.NoInternet;
			}
			
			string info;
			var hostName = string.Empty;
			try
			{
				Uri uri = new Uri(host);
				hostName = uri.Host;
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(uri);
				req.Method = "POST";
				req.Credentials = CredentialCache.DefaultCredentials;
				IWebProxy proxy;
				try
				{
					proxy = _proxy;
					if (proxy != null)
						req.Proxy = proxy;
				}
				catch (Exception e)
				{
					ex = new Exception(string.Format(InvalidProxySettings, Environment.NewLine, e.Message));
					return EConnectionStatus.Failed;
				}
				// Must be set before GetRequestStream, and the bytes written below must match it
				// exactly.
				req.ContentLength = msg.Length;
				req.ContentType = "application/x-www-form-urlencoded";
				
				using (Stream newStream = req.GetRequestStream())
				{
					newStream.Write(msg, 0, msg.Length);
				}
				using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
				{
					Stream stream = response.GetResponseStream();
					if (stream == null) throw new Exception("No respocense found");
					using (StreamReader sr = new StreamReader(stream))
					{
						info = sr.ReadToEnd();
					}
				}
			}
			catch (Exception e)
			{
				ex = e;
				return (hostName.Length > 0 && e.Message.Contains(hostName)) ? EConnectionStatus.NoInternet : EConnectionStatus.Failed;
			}
			output = info;
			return EConnectionStatus.Ok;
		}
		
		public bool IsInternetPresent()
		{
			DateTime now = DateTime.Now;
			if ((now.Subtract(this._lastInternetCheck).TotalSeconds > Timeout))
			{
				// Updated before probing, so a failed probe is also cached for the next 60
				// seconds.
				this._lastInternetCheck = now;
				try
				{
					Uri uri = new Uri("http://www.google.com");
					WebRequest req = WebRequest.Create(uri);
					try
					{
						IWebProxy proxy = _proxy;
						if (proxy != null)
							req.Proxy = proxy;
					}
					catch (Exception)
					{
						// A failure while applying the proxy counts as reachable rather than
						// offline.
						_internetPresent = true;
						return _internetPresent;
					}
					try
					{
						// Any response counts as reachable; an error status makes GetResponse
						// throw, which marks the network as absent.
						WebResponse resp = req.GetResponse();
						if (resp != null) resp.Close();
						this._internetPresent = true;
					}
					catch
					{
						this._internetPresent = false;
					}
				}
				catch { this._internetPresent = false; }
			}
			return this._internetPresent;
		}
		/// <summary>
		/// Resolves the local host name and removes IPv6 link-local, multicast and site-local
		/// addresses; IPv4 and all other IPv6 addresses are kept in resolver order.
		/// </summary>
		public static IPAddress[] GetIpAddresses()
		{
			string hostName = Dns.GetHostName();
			IPHostEntry hostEntry = Dns.GetHostEntry(hostName);
			IPAddress[] addresses = hostEntry.AddressList;
			List<IPAddress> returnAddresses = new List<IPAddress>();
			foreach (System.Net.IPAddress ip in addresses)
			{
				if (!ip.IsIPv6LinkLocal && !ip.IsIPv6Multicast && !ip.IsIPv6SiteLocal)
				{
					returnAddresses.Add(ip);
				}
			}
			return returnAddresses.ToArray();
		}
	}
}
