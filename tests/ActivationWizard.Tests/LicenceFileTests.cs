/*
 * Round-trips a licence file: a file with the standard header is read and saved, and the copy is
 * read back with its serial details. A file without the header has to be updated, and the refusing
 * services leave that update pending. A missing file must fail with the program's own message.
 * Dispose deletes the files the test wrote.
 */
using System;
using System.IO;
using Neurotec;
using Xunit;

namespace ActivationWizard.Tests
{
	[Collection("Program folder")]
	public class LicenceFileTests : IDisposable
	{
		private readonly ProgramFolder _folder;

		public LicenceFileTests(ProgramFolder folder)
		{
			_folder = folder;
		}

		/// <summary>
		/// The header a saved licence carries gives its serial details back without asking the online
		/// services; a licence without one needs an update, which the refusing services leave pending.
		/// </summary>
		[Fact]
		public void HeaderCarriesSerialDetailsThroughSave()
		{
			// Per StandardLicense, the header line is "#10101 105 12 /PalmprintMatcher/ /Briradex
			// Palmprint Matcher/", that is, distributor 10101, licence id 105 and sequence 12.
			File.WriteAllText(_folder.PathOf("HeaderPalm.lic"), ProgramFolder.StandardLicense(10101, 105, 12, "PalmprintMatcher", "Briradex Palmprint Matcher"));
			NLicense saved = NLicense.CreateLicense(_folder.PathOf("HeaderPalm.lic"));
			saved.Save(_folder.PathOf("HeaderPalmCopy.lic"));

			NLicense copy = NLicense.CreateLicense(_folder.PathOf("HeaderPalmCopy.lic"));
			// The copy's details come from the saved header, so no online update is needed.
			Assert.False(copy.IsUpdateRequired);
			Assert.Equal(10101, copy.SerialNumber.Distributor.Id);
			Assert.Equal(12, copy.SerialNumber.SequenceNumber);
			Assert.Equal("PalmprintMatcher", copy.SerialNumber.LicenseName.ShortName);
			Assert.Equal(NProductType.Palmprint, copy.ProductType);
			// Saving keeps the licence text unchanged.
			Assert.Equal(saved.License, copy.License);

			// The '#' line is skipped, and the body lines are joined with their spaces removed:
			// "QUJD REVG" becomes "QUJDREVG".
			File.WriteAllText(_folder.PathOf("Headerless.lic"), "# comment only\r\nQUJD REVG\r\n");
			NLicense headerless = NLicense.CreateLicense(_folder.PathOf("Headerless.lic"));
			Assert.Equal("QUJDREVG", headerless.License);
			Assert.True(headerless.IsUpdateRequired);
			// The update asks the services, which refuse, so it returns false and the licence
			// still needs an update.
			Assert.False(headerless.UpdateInfo());
			Assert.True(headerless.IsUpdateRequired);
			Assert.Null(headerless.SerialNumber);

			// A missing file throws a plain Exception with this message, not a
			// FileNotFoundException.
			Assert.Equal("Failed to read file. File does not exist.", Assert.Throws<Exception>(() => NLicense.CreateLicense(_folder.PathOf("Missing.lic"))).Message);
		}

		public void Dispose()
		{
			// File.Delete does not throw for an absent file, so cleanup also works when the test
			// stopped before writing every file.
			foreach (string name in new[] { "HeaderPalm.lic", "HeaderPalmCopy.lic", "Headerless.lic" })
				File.Delete(_folder.PathOf(name));
		}
	}
}
