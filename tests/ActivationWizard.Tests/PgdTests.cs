using System.IO;
using Neurotec;
using Xunit;

namespace ActivationWizard.Tests
{
	[Collection("Program folder")]
	public class PgdTests
	{
		private readonly string _path;

		public PgdTests(ProgramFolder folder)
		{
			_path = folder.PathOf("rules.pgd.conf");
		}

		/// <summary>
		/// pgd.conf keys are read whatever their case and comments are dropped; a gateway keeps no
		/// licence files, and a mode that is not spelt exactly falls back to single computer.
		/// </summary>
		[Fact]
		public void ConfigurationIsReadByItsRules()
		{
			NPgd pgd = new NPgd(_path);
			try
			{
				File.WriteAllText(_path, "# written by hand\nmode = gateway # client\nADDRESS = 10.0.0.5\nport = 5300\nBroadcastConfig = 0\nLicenseFile = a.lic\n");
				NPgdGateway gateway = Assert.IsType<NPgdGateway>(pgd.ReadPgFile());
				Assert.Equal("10.0.0.5", gateway.Address);
				Assert.Equal(5300, gateway.Port);
				Assert.Equal(NPgdBroadcastConfig.Disabled, gateway.BroadcastConfig);
				Assert.Empty(gateway.Licenses);

				File.WriteAllText(_path, "Mode = Server\nLicenseFile = a.lic\nLicenseFile = b.lic\n");
				NPgdSingle single = Assert.IsType<NPgdSingle>(pgd.ReadPgFile());
				Assert.Equal(new[] { "a.lic", "b.lic" }, single.Licenses);

				File.Delete(_path);
				Assert.Throws<FileNotFoundException>(() => pgd.ReadPgFile());
			}
			finally
			{
				File.Delete(_path);
			}
		}
	}
}
