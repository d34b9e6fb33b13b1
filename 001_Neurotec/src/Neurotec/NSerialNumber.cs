/*
 * Represents a license serial number. Validate normalises the input and checks it against a
 * dash-grouped mask of 32 hex digits. UpdateInfo asks the license service for the distributor,
 * license name and sequence number behind the serial. Instances from Validate carry only the text,
 * while the internal constructor carries only the parsed details with an empty serial.
 * IsOnlineActivationPermitted uses the distributor to decide whether activation may go to that
 * distributor's own service.
 */
using System.Linq;
using System.Text;

namespace Neurotec
{
    public class NSerialNumber
    {
        /// <summary>
        /// Eight groups of four with seven dashes, 39 characters in total; each X accepts 0-9 or
        /// A-F, and each dash must match exactly.
        /// </summary>
        private const string SerialMask = "XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX-XXXX";
        private const string SerialValidation = "n=B&SN={0}";
        
        private NSerialNumber()
            : this(string.Empty)
        {
        }

        private NSerialNumber(string serial)
        {
            SerialNumber = serial;
        }

        /// <summary>
        /// Chains to the empty-serial constructor, so SerialNumber is an empty string for these
        /// instances.
        /// </summary>
        internal NSerialNumber(NLicenseName licenseName, NDistributor distributor, int sequenceNumber)
            : this()
        {
            LicenseName = licenseName;
            Distributor = distributor;
            SequenceNumber = sequenceNumber;
        }

        public string SerialNumber { get; private set; }

        public NLicenseName LicenseName { get; private set; }

        public int SequenceNumber { get; private set; }

        public NDistributor Distributor { get; private set; }

        public override string ToString()
        {
            return SerialNumber;
        }

        public bool IsOnlineActivationPermitted()
        {
            if (Distributor == null) return false;
            // Looks the distributor up again by Id in the shared list instead of relying on the
            // activation settings of the stored object.
            var distributorFromStore = NDistributorList.Instance.GetDistributor(Distributor.Id);
			return distributorFromStore.ActivationService != string.Empty && distributorFromStore.ActivationMethod != NActivationMethods.NotAllowed;
        }

        public Neurotec.LicenseCommon.Connection.EConnectionStatus UpdateInfo()
        {
            string message = string.Format(SerialValidation, SerialNumber);
            byte[] bytes = new ASCIIEncoding().GetBytes(message);

            string status;
            System.Exception exception;
            var answer = LicenseCommon.Connection.Instance.ConnectSendReceive(NServers.NeuroServices, bytes, out status, out exception);
            // Failed rethrows the exception reported by the connection and NoInternet is returned
            // to the caller; any other status goes on to parsing.
            switch (answer)
            {
                case Neurotec.LicenseCommon.Connection.EConnectionStatus.Failed:
                    throw exception;
                case Neurotec.LicenseCommon.Connection.EConnectionStatus.NoInternet:
                    return Neurotec.LicenseCommon.Connection.EConnectionStatus.NoInternet;
            }

            // Example: "5 12 34 7 /SN/ /Long name/" gives 12 as the distributor, 34 as the license
            // id and 7 as the sequence. The leading token is only checked for an X prefix and a
            // negative value.
            string[] tokens = status.Split(' ');
            if (tokens.Length == 0)
                throw new System.Exception("Activation failed. Response from server was not valid.");
            if (tokens[0].StartsWith("X"))
                throw new System.Exception("Activation failed. Response from server was not valid.");
            int id;
            // A leading token that parses as negative means the serial was rejected. A non-numeric
            // leading token is let through.
            if (int.TryParse(tokens[0], out id) && id < 0)
                throw new System.Exception("Provided serial number is invalid. Please check the serial number and retry.");

            int idLicense = 0, sequenceNumber = 0;
            // id is reused here to receive the distributor id; ParseInteger throws if the token is
            // not an integer.
            ParseInteger(tokens[1], ref id);
            Distributor = NDistributorList.Instance.GetDistributor(id);

            ParseInteger(tokens[2], ref idLicense);
            ParseInteger(tokens[3], ref sequenceNumber);
            SequenceNumber = sequenceNumber;
            string[] licenseParams = status.Split('/');
            // The text between the first pair of slashes becomes the short name and the text
            // between the second pair becomes the long name.
            LicenseName = new NLicenseName((uint)idLicense, licenseParams[1], licenseParams[3]);
            return Neurotec.LicenseCommon.Connection.EConnectionStatus.Ok;

        }

        /// <summary>
        /// Validates the provided serial number.
        /// </summary>
        /// <param name="serialNumber">Serial number to validate</param>
        /// <returns>Object containing the serial number, if the serial number is valid. Otherwise <value>null</value></returns>
        public static NSerialNumber Validate(string serialNumber)
        {
            // Upper-cases the input and drops every character other than hex digits and dashes,
            // such as spaces, before the length check.
            serialNumber = CleanSerialNumber(serialNumber);

            if (serialNumber.Length != SerialMask.Length)
                return null;

            for (var i = 0; i < SerialMask.Length; i++)
            {
                if (SerialMask[i] == 'X')
                {
                    if ((serialNumber[i] < '0' || serialNumber[i] > '9') && (serialNumber[i] < 'A' || serialNumber[i] > 'F'))
                        return null;
                }
                else if (SerialMask[i] != serialNumber[i])
                    return null;
            }

            return new NSerialNumber(serialNumber);
        }

        private static string CleanSerialNumber(string sn)
        {
            return RemoveBadChars(sn);
        }

        /// <summary>
        /// Writes value only when parsing succeeds; otherwise it throws instead of leaving value
        /// unchanged.
        /// </summary>
        private static void ParseInteger(string parse, ref int value)
        {
            int integer;
            if (int.TryParse(parse, out integer))
            {
                value = integer;
                return;
            }
            throw new System.Exception("Failed to parse responce. Please try again.");
        }

        private static string RemoveBadChars(string sn)
        {
            var builder = new StringBuilder(sn.Length);
            sn = sn.ToUpper();
            for (var i = 0; i < sn.Length; i++)
            {
                if ((sn[i] >= '0' && sn[i] <= '9') || (sn[i] >= 'A' && sn[i] <= 'F') || sn[i] == '-')
                    builder.Append(sn[i]);
            }
            return builder.ToString();
        }
    }
}
