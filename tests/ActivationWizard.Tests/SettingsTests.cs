using System.IO;
using System.Net;
using Neurotec.ActivationWizardDotNet;
using Neurotec.LicenseCommon;
using Xunit;

namespace ActivationWizard.Tests
{
	[Collection("Program folder")]
	public class SettingsTests
	{
		private readonly ProgramFolder _folder;

		public SettingsTests(ProgramFolder folder)
		{
			_folder = folder;
		}

		/// <summary>
		/// Proxy settings are kept in the settings file, the password encoded, and give the proxy with
		/// its credentials that every online request uses.
		/// </summary>
		[Fact]
		public void ProxySettingsAreSavedAndUsed()
		{
			ProjectSettings settings = Singleton<ProjectSettings>.Instance;
			string address = settings.ProxyAddress;
			try
			{
				settings.ProxyDomain = "lab";
				settings.ProxyUsername = "user";
				settings.ProxyPassword = "s3cret";
				settings.Save();

				string file = File.ReadAllText(_folder.SettingsFile);
				// The password must appear only in encoded form, never as the plain text set
				// above.
				Assert.Contains("name=\"ProxyPassword\" value=\"czNjcmV0\" type=\"str\"", file);
				Assert.Contains("name=\"ProxyAddress\" value=\"" + _folder.ProxyAddress + "\" type=\"str\"", file);

				WebProxy proxy = (WebProxy)settings.GetProxy;
				Assert.Equal(new System.Uri(address), proxy.Address);
				NetworkCredential credential = (NetworkCredential)proxy.Credentials;
				Assert.Equal("lab", credential.Domain);
				Assert.Equal("s3cret", credential.Password);

				settings.UseProxy = false;
				Assert.Null(settings.GetProxy);
			}
			finally
			{
				settings.UseProxy = true;
				settings.ProxyUsername = string.Empty;
				settings.ProxyPassword = string.Empty;
				// Online requests made after this test use the proxy without the credentials set
				// here.
				Connection.Instance.WebProxy = settings.GetProxy;
			}
		}

		/// <summary>
		/// Values keep their types through the settings file, an unset one is saved empty, and a
		/// missing one gives its default.
		/// </summary>
		[Fact]
		public void SettingsFileKeepsValueTypes()
		{
			AppSettingsWriter writer = new AppSettingsWriter("types.Settings.xml");
			writer.SetProperty("Count", 3);
			writer.SetProperty("Enabled", true);
			writer.SetProperty("Amount", 2.5m);
			writer.SetProperty("Name", "x");
			writer.SetProperty("Unset", null);
			writer.Save();

			AppSettingsWriter reader = new AppSettingsWriter("types.Settings.xml");
			reader.Load();
			// Deleting the file before the asserts still cleans up when an assert fails; the
			// values are already loaded.
			File.Delete(_folder.PathOf("types.Settings.xml"));
			Assert.Equal(3, reader.GetProperty("Count", 0));
			Assert.True(reader.GetProperty("Enabled", false));
			Assert.Equal(2.5m, reader.GetProperty("Amount", 0m));
			Assert.Equal("x", reader.GetProperty("Name", string.Empty));
			// A null value is saved empty, so it reads back as an empty string, not the default.
			Assert.Equal(string.Empty, reader.GetProperty("Unset", "default"));
			Assert.Equal(7, reader.GetProperty("Missing", 7));
			// "x" cannot be read as an int, so the default 0 is returned.
			Assert.Equal(0, reader.GetProperty("Name", 0));
		}
	}
}
