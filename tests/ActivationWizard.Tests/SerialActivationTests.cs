using System;
using Neurotec;
using Neurotec.Licensing.Domain.ServiceHelpers;
using Xunit;

namespace ActivationWizard.Tests
{
	[Collection("Program folder")]
	public class SerialActivationTests
	{
		public SerialActivationTests(ProgramFolder folder)
		{
		}

		/// <summary>
		/// A typed serial is checked, looked up online (the stand-in refuses it with the program's
		/// message), and its hardware id is generated on this machine.
		/// </summary>
		[Fact]
		public void SerialIsLookedUpAndItsHardwareIdGenerated()
		{
			NSerialNumber serial = NSerialNumber.Validate(" b042-8724-a90e-b69e-42de-c112-a191-a696 ");
			Assert.Equal(NHardwareId.TestSerial, serial.SerialNumber);

			Exception refused = Assert.Throws<Exception>(() => serial.UpdateInfo());
			Assert.Equal("Provided serial number is invalid. Please check the serial number and retry.", refused.Message);

			NHardwareId id = NHardwareId.GenerateHardwareId(serial);
			Assert.Same(serial, id.SerialNumber);
			Assert.NotEmpty(id.Hardware);
			Assert.Equal(id.Hardware, NHardwareId.GenerateHardwareId(NHardwareId.TestSerial).Hardware);
		}

		[Theory]
		[InlineData("B042-8724-A90E-B69E-42DE-C112-A191")]
		[InlineData("B042-8724-A90E-B69E-42DE-C112-A191-A69G")]
		[InlineData("B0428-724-A90E-B69E-42DE-C112-A191-A696")]
		public void MalformedSerialIsRejectedBeforeAnyLookup(string text)
		{
			Assert.Null(NSerialNumber.Validate(text));
			Exception rejected = Assert.Throws<Exception>(() => NHardwareId.GenerateHardwareId(text));
			Assert.Equal("Provided serial number is invalid. Please check the serial number and retry.", rejected.Message);
		}

		/// <summary>
		/// Replies of the activation service are accepted only with the right length and checksum;
		/// the result and text come back from a well-formed one.
		/// </summary>
		[Fact]
		public void ActivationRepliesAreCheckedBeforeUse()
		{
			int result;
			string text;
			Assert.Equal(ActivationMessageFormatStatus.Ok, ActivationMessageFormatClient.ParseMessage("5 274\n0\nLIC", out result, out text));
			Assert.Equal(0, result);
			Assert.Equal("LIC", text);
			Assert.Equal(ActivationMessageFormatStatus.BadLength, ActivationMessageFormatClient.ParseMessage("6 274\n0\nLIC", out result, out text));
			Assert.Equal(ActivationMessageFormatStatus.WrongChecksum, ActivationMessageFormatClient.ParseMessage("5 275\n0\nLIC", out result, out text));
			Assert.Equal(ActivationMessageFormatStatus.WrongFormat, ActivationMessageFormatClient.ParseMessage("-1 licence not valid", out result, out text));
			Assert.Equal(ActivationMessageFormatStatus.WrongFormat, ActivationMessageFormatClient.ParseMessage("3 216\nLIC", out result, out text));
		}
	}
}
