/*
 * Represents a license loaded either from an existing file or from a serial number plus license
 * text, with subclasses supplying how it is read, validated, updated and saved. CreateLicense
 * first tries the add-on form and falls back to the standard form if that constructor throws. The
 * static helpers reshape license text by splitting it into 40-character lines, stripping spaces
 * and line breaks, or dropping lines that start with '#'.
 */
using System.Text;

namespace Neurotec
{
    public abstract class NLicense
    {
        public const string Extension = "lic";

        private string _path = string.Empty;

        /// <summary>
        /// Both internal constructors chain here, so IsUpdateRequired starts true, and only the
        /// serial-number constructor clears it.
        /// </summary>
        private NLicense()
        {
            IsUpdateRequired = true;
        }

        internal NLicense(string path) : this()
        {
            if (!System.IO.File.Exists(path))
                throw new System.Exception("Failed to read file. File does not exist.");
            Path = path;
            // Path is assigned first so that ResetLic, implemented by the subclass, can read the
            // file it names.
            ResetLic();
        }

        internal NLicense(NSerialNumber number, string license) : this()
        {
            if (number == null)
                throw new System.ArgumentNullException("number");
            License = license;
            SerialNumber = number;
            // The product type comes from the long name of the serial number's license name.
            ProductType = GetProductType(SerialNumber.LicenseName.LongName);
            IsUpdateRequired = false;
        }

        public string License { get; protected set; }

        public NSerialNumber SerialNumber { get; protected set; }

        public string LicenseName { get; private set; }

        public string Path
        {
            get { return _path; }
            set
            {
                _path = Neurotec.Licensing.Domain.Misc.PathValidation.CleanPath(value);
                // LicenseName always follows the cleaned path, so "dir/abc.lic" gives "abc".
                LicenseName = System.IO.Path.GetFileNameWithoutExtension(_path);
            }
        }

        public NProductType ProductType { get; protected set; }

        protected NIsValid IsValid { get; set; }

        public bool IsUpdateRequired { get; set; }

        public override string ToString()
        {
            return License;
        }

        protected abstract void ResetLic();

        public abstract NIsValid CheckIsValid();

        public abstract bool UpdateInfo();

        public static NLicense CreateLicense(string path)
        {
            try 
            {
                // Any exception from the add-on constructor is swallowed, so a file that fails as
                // an add-on is retried as a standard license.
                return new NAddOnLicense(path);
            } 
            catch
            {
            }
            return new NStandardLicense(path);
        }

        public abstract void Save();

        private const int SplitLen = 40;
        public static string SplittData(string data)
        {
            StringBuilder sb = new StringBuilder();
            int pos = 0;
            // For 90 characters this loop appends two 40-character lines, and the block below adds
            // the remaining 10 on a third line, with no trailing newline; an empty string gives an
            // empty result.
            for (int i = 0; i < data.Length / SplitLen; i++)
            {
                if (sb.Length != 0)
                    sb.AppendLine();
                sb.Append(data.Substring(pos, SplitLen));
                pos += SplitLen;
            }

            if (data.Length % SplitLen > 0)
            {
                if (sb.Length != 0)
                    sb.AppendLine();
                sb.Append(data.Substring(pos));
            }
            return sb.ToString();
        }

        public static string StripWhitespace(string s)
        {
            return s.Replace(" ", "").Replace("\r", "").Replace("\n", "");
        }

        public static string StripComments(string c)
        {
            // Blank lines are discarded by the split, and each kept line is written back with its
            // own line ending.
            string[] lines = c.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            StringBuilder sb = new StringBuilder();
            foreach (string line in lines)
            {
                if (!line.Trim().StartsWith("#"))
                    sb.AppendLine(line);
            }
            return sb.ToString();
        }

        public void Save(string path)
        {
            // Setting Path first also updates LicenseName before the subclass writes the file.
            Path = path;
            Save();
        }

        public void Reset()
        {
            if (System.IO.File.Exists(Path))
                ResetLic();
            else
                throw new System.Exception("Failed to read file. File does not exist.");
        }

        protected static void ParseInteger(string parce, ref int value)
        {
            int res = 0;
            // On failure the exception is thrown and the caller's value is left unchanged.
            if (int.TryParse(parce, out res))
            {
                value = res;
            }
            else
                throw new System.Exception("Failed to parse responce. Please try again.");
        }

        protected static NProductType GetProductType(string fullLicenseName)
        {
            NProductType[] productTypes = (NProductType[])System.Enum.GetValues(typeof(NProductType));
            foreach (NProductType item in productTypes)
            {
                // The first enum value, in declaration order, whose name appears anywhere in the
                // full name wins, using a case-sensitive substring match.
                if (fullLicenseName.Contains(item.ToString()))
                    return item;
            }
            return NProductType.Other;
        }
    }

}
