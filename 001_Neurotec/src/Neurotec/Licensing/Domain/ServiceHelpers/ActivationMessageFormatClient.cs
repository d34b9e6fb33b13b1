using System;
using System.Globalization;
using System.Text;

namespace Neurotec.Licensing.Domain.ServiceHelpers
{
    /// <summary>
    /// Messages of the activation service. The request body is "id=" followed by the escaped
    /// hardware id. The reply is "length checksum", a newline, then the body "result", a newline,
    /// and the text: length counts the body's characters and checksum is the sum of their codes
    /// modulo 65536. The text is the licence when result is 0, otherwise the error message.
    /// </summary>
    public static class ActivationMessageFormatClient
    {
        private const string RequestFormat = "id={0}";

        public static byte[] FormatMessage(string hardwareId)
        {
            return Encoding.ASCII.GetBytes(string.Format(RequestFormat, Uri.EscapeDataString(hardwareId)));
        }

        public static ActivationMessageFormatStatus ParseMessage(string message, out int result, out string license)
        {
            result = 0;
            license = string.Empty;
            int headerEnd = message == null ? -1 : message.IndexOf('\n');
            if (headerEnd < 0)
                return ActivationMessageFormatStatus.WrongFormat;

            string[] header = message.Substring(0, headerEnd).Split(' ');
            int length, checksum;
            if (header.Length != 2
                || !int.TryParse(header[0], NumberStyles.None, CultureInfo.InvariantCulture, out length)
                || !int.TryParse(header[1], NumberStyles.None, CultureInfo.InvariantCulture, out checksum))
                return ActivationMessageFormatStatus.WrongFormat;

            string body = message.Substring(headerEnd + 1);
            if (body.Length != length)
                return ActivationMessageFormatStatus.BadLength;
            if (Checksum(body) != checksum)
                return ActivationMessageFormatStatus.WrongChecksum;

            int resultEnd = body.IndexOf('\n');
            if (resultEnd < 0 || !int.TryParse(body.Substring(0, resultEnd), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out result))
                return ActivationMessageFormatStatus.WrongFormat;
            license = body.Substring(resultEnd + 1);
            return ActivationMessageFormatStatus.Ok;
        }

        private static int Checksum(string text)
        {
            int sum = 0;
            foreach (char c in text)
                sum = (sum + c) & 0xFFFF;
            return sum;
        }
    }
}
