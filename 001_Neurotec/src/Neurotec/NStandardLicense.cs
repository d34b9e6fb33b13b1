/*
 * A license whose text is stored in a file, with serial-number details kept in an optional first
 * comment line of the form #distributor license sequence /short/ /long/. CheckIsValid and
 * UpdateInfo query the license service over the shared connection and cache their results in
 * IsValid and IsUpdateRequired. ResetLic reloads the text and the comment-line details from Path,
 * and Save writes them back in the same layout. The static Activate methods pick an activation
 * host from the hardware id's serial number, or else try every distributor that has an activation
 * service. They build a new license from a successful server reply.
 */
using System;
using System.IO;
using System.Text;
using Neurotec.Licensing.Domain.ServiceHelpers;

namespace Neurotec
{
    public class NStandardLicense : NLicense
    {
        private const string LicenseValidation = "n=D&id={0}&lic={1}";
        private const string LicenseInformation = "n=C&lic={0}";

        internal NStandardLicense(string path)
            : base(path)
        {
        }

        /// <summary>
        /// The license text is stored with comments and whitespace stripped, the same way ResetLic
        /// treats file content.
        /// </summary>
        internal NStandardLicense(NSerialNumber number, string license)
            : base(number, StripWhitespace(StripComments(license)))
        {
        }

        public override NIsValid CheckIsValid()
        {
            // The service is queried only while the result is undefined. Once Valid or Invalid is
            // set, it is returned from cache until ResetLic runs.
            if (IsValid == NIsValid.NotDefined)
            {
                string message = string.Format(LicenseValidation, NHardwareId.Current.Hardware, License);
                byte[] bytes = new ASCIIEncoding().GetBytes(message);
                string status;
                System.Exception exception;
                var answer = Neurotec.LicenseCommon.Connection.Instance.ConnectSendReceive(NServers.NeuroServices, bytes, out status, out exception);
                switch (answer)
                {
                    // Connection problems leave IsValid undefined, so a later call tries again.
                    case Neurotec.LicenseCommon.Connection.EConnectionStatus.NoInternet:
                        return NIsValid.NotDefined;
                    case Neurotec.LicenseCommon.Connection.EConnectionStatus.Failed:
                        return NIsValid.NotDefined;
                }

                string[] tokens = status.Split(' ');
                if (tokens.Length == 0)
                    return NIsValid.NotDefined;
                if (tokens[0].StartsWith("X"))
                    return NIsValid.NotDefined;
                int id;
                // A positive leading number means valid and zero or a negative number means
                // invalid. A non-numeric token leaves the result undefined.
                if (int.TryParse(tokens[0], out id))
                    IsValid = id > 0 ? NIsValid.Valid : NIsValid.Invalid;
            }
            return IsValid;
        }

        public override bool UpdateInfo()
        {
            // Skips the query when the details are already known, for example from the comment
            // line read by ResetLic, and returns true without a network call.
            if (IsUpdateRequired)
            {

                int idLicense = 0, sequenceNumber = 0;

                string message = string.Format(LicenseInformation, License);
                byte[] bytes = new ASCIIEncoding().GetBytes(message);

                string status;
                System.Exception exception;
                Neurotec.LicenseCommon.Connection.EConnectionStatus answer = Neurotec.LicenseCommon.Connection.Instance.ConnectSendReceive(NServers.NeuroServices, bytes, out status, out exception);
                switch (answer)				
                {
                    case Neurotec.LicenseCommon.Connection.EConnectionStatus.Failed:
                        return false;
                    case Neurotec.LicenseCommon.Connection.EConnectionStatus.NoInternet:
                        return false;
                }

                // Unlike CheckIsValid, empty entries are removed here, so repeated spaces do not
                // shift token positions.
                var tokens = status.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (tokens.Length == 0)
                    return false;
                if (tokens[0].StartsWith("X"))
					return false;
				int id;
				// A negative leading token means the license was rejected, and this returns false
				// instead of throwing as NSerialNumber.UpdateInfo does.
				if (int.TryParse(tokens[0], out id) && id < 0)
					return false;
                ParseInteger(tokens[1], ref id);
                var distributor = NDistributorList.Instance.GetDistributor(id);

                ParseInteger(tokens[2], ref idLicense);
                ParseInteger(tokens[3], ref sequenceNumber);
                
                var licenseParams = status.Split('/');
                string shortName, longName;
                // A reply such as "1 12 34 7 /SN/ /Long name/" splits into five parts on slashes,
                // with the names at indexes 1 and 3. Any other part count gives N/A names.
                if (licenseParams.Length != 5)
                {
                    shortName = "N/A";
                    longName = "N/A";
                }
                else
                {
                    shortName = licenseParams[1];
                    longName = licenseParams[3];
                }
                ProductType = GetProductType(longName);

                var licName = new NLicenseName((uint)idLicense, shortName, longName);
                // Uses the detail constructor, so the serial's text is empty and only the
                // distributor, name and sequence are known.
                SerialNumber = new NSerialNumber(licName, distributor, sequenceNumber);
                IsUpdateRequired = false;
            }
            return true;
        }

        protected override void ResetLic()
        {
            // Clears cached state first, so validity and details are fetched again unless the
            // comment line supplies them.
            IsValid = NIsValid.NotDefined;
            IsUpdateRequired = true;
            License = StripWhitespace(StripComments(File.ReadAllText(Path)));
            using (StreamReader reader = new StreamReader(Path))
            {
                // Details are read only when the very first character of the file is #. The # is
                // consumed and the rest of that line is parsed.
                if (reader.Peek() == '#')
                {
                    reader.Read();
                    string comment = reader.ReadLine();
                    if (comment != null)
                    {
                        // Example accepted line: "12 34 7 /SN/ /Long name/" gives distributor 12,
                        // license id 34 and sequence 7, matching the line that Save writes.
                        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("-?\\d+ -?\\d+ -?\\d+ /.*/ /.*/");
                        if (regex.IsMatch(comment))
                        {
                            string[] temp = comment.Split(' ');
                            int tempId = 0;
                            ParseInteger(temp[0], ref tempId);
                            var dist = NDistributorList.Instance.GetDistributor(tempId);
                            int id = 0, nr = 0;
                            ParseInteger(temp[1], ref id);
                            ParseInteger(temp[2], ref nr);
                            string shortName = string.Empty;
                            string longName = string.Empty;
                            string[] parts = comment.Split('/');
                            // Names are taken only when the split gives exactly five parts;
                            // otherwise both stay empty while the ids still apply.
                            if (parts.Length == 5)
                            {
                                shortName = parts[1];
                                longName = parts[3];
                            }
                            ProductType = GetProductType(longName);

                            var licName = new NLicenseName((uint)id, shortName, longName);
                            SerialNumber = new NSerialNumber(licName, dist, nr);
                            IsUpdateRequired = false;
                        }
                    }
                }
            }
        }

        public override void Save()
        {
            using (StreamWriter writer = new StreamWriter(Path))
            {
                // The comment line is written only when all details are known. A license without
                // them is saved as bare text, and ResetLic then leaves it needing an update.
                if (SerialNumber != null && SerialNumber.Distributor != null && SerialNumber.LicenseName != null)
                    writer.WriteLine(string.Format("#{0} {1} {2} /{3}/ /{4}/",
                        SerialNumber.Distributor.Id, SerialNumber.LicenseName.Id, SerialNumber.SequenceNumber,
                        SerialNumber.LicenseName.ShortName, SerialNumber.LicenseName.LongName));
                writer.Write(License);
                writer.Close();
            }
        }

        static public NLicense Activate(NHardwareId id)
        {
            Exception ex;
            return Activate(id, out ex);
        }

        /// <summary>
        /// Activate.
        /// </summary>
        /// <param name="id">Hardware id</param>
        /// <param name="ex">Exception</param>
        /// <returns>Activated license, or null</returns>
        static public NLicense Activate(NHardwareId id, out System.Exception ex)
        {

            string host;
            NActivationMethods method;
            NLicense result;
            if(id == null)
                throw new ArgumentNullException(string.Empty); 
            
            // With a serial number the host is fixed and its result is returned directly.
            // Exceptions from ActivationHelper reach the caller here, unlike in the distributor
            // loop below.
            if (id.SerialNumber != null)
            {
                if (!id.SerialNumber.IsOnlineActivationPermitted())
                {
					// When the serial's distributor does not permit online activation, only
					// distributor Id 10000 is sent to the central activation server; any other
					// distributor throws.
					if (id.SerialNumber.Distributor != null && id.SerialNumber.Distributor.Id == 10000)
					{
						host = NServers.NeuroActivationServer;
						method = NActivationMethods.BriradexMethod;
					}
					else
					{
						throw new Exception("No internet connection detected.");
					}
                }
                else
                {
                    // Uses the serial's stored distributor object, although the permission check
                    // above looked at the copy in the distributor list.
                    host = id.SerialNumber.Distributor.ActivationService;
                    method = id.SerialNumber.Distributor.ActivationMethod;
                }
                return ActivationHelper(id, out ex, method, host);
            }
            Exception ex1 = null;
            // Without a serial, each distributor that has a service is tried in the list's
            // enumeration order. The first non-null license is returned, and the last error seen
            // is reported through ex.
            foreach (var pair in NDistributorList.Instance.Distributors)
            {
                var distributor = pair.Value;
                if (distributor.ActivationService != string.Empty)
                    try
                    {
                        result = ActivationHelper(id, out ex1, distributor.ActivationMethod, distributor.ActivationService);
                        ex = ex1;
                        if (result != null)
                            return result;
                    }
                    catch(Exception exception)
                    {
                        // Keeps the thrown error, for example from an unsupported method, and the
                        // loop continues with the next distributor.
                        ex1 = exception;
                    }
            }
            ex = ex1;
            return null;
        }

        static private NLicense ActivationHelper(NHardwareId id, out System.Exception ex, NActivationMethods activationMethod, string hostServer)
        {
            // Only BriradexMethod is handled. Other methods throw, and the distributor loop
            // catches this and moves to the next distributor.
            if (activationMethod != NActivationMethods.BriradexMethod)
                throw new Exception("Application does not support this type of activation.");

            var message = ActivationMessageFormatClient.FormatMessage(id.Hardware);

            string status;
            var answer = Neurotec.LicenseCommon.Connection.Instance.ConnectSendReceive(hostServer, message, out status, out ex);
            switch (answer)
            {
                // NoInternet replaces any connection error with a fixed message, while Failed
                // keeps the connection's own exception in ex.
                case Neurotec.LicenseCommon.Connection.EConnectionStatus.NoInternet:
                    ex = new Exception("No internet connection detected.");
                    return null;
                case Neurotec.LicenseCommon.Connection.EConnectionStatus.Failed:
                    return null;
            }

            int result;
            string license;
            // A reply that cannot be parsed counts as invalid. A parsed reply with a non-zero
            // result carries its error text in the license field, which is shown together with the
            // code.
            if (ActivationMessageFormatClient.ParseMessage(status, out result, out license) != ActivationMessageFormatStatus.Ok)
            {
                ex = new Exception("Activation failed. Response from server was not valid.");
                return null;
            }
            if (result != 0)
            {
                ex = new Exception(string.Format("Activation failed. Error: {0} ({1})", license, result));
                return null;
            }
            // The new license keeps the hardware id's serial, which is null when activation went
            // through the distributor loop.
            var lic = new NStandardLicense(id.SerialNumber, license);
            return lic;
        }
    }
}
