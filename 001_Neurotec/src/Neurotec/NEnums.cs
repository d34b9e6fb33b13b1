/*
 * Enumerations for activation methods, validity, broadcast, license type, mode and product type,
 * plus a revision number kept as both an integer and a string.
 */
namespace Neurotec
{
	public enum NActivationMethods
	{
		NotAllowed,
		BriradexMethod
	}

	public enum NIsValid 
	{
		Valid,
		Invalid,
		NotDefined
	}

	public enum NPgdBroadcastConfig: int 
	{
		Disabled,
		Enabled
	}

	public enum NPgdLicenseType : int 
	{
		SingleComputerLicense,
		Concurrent
	}

	public enum NPgdMode : int 
	{
		single,
		dongle,
		server,
		gateway
	}

	public enum NProductType
	{
		Other,
		VeriLook,
		VeriFinger,
		VeriEye,
		MegaMatcher,
		SentiSight,
		VeriPalm,
		Face,
		Fingerprint,
		Palmprint,
		Iris,
		Voice
	}
    internal static class RevisionInfo
    {
        /// <summary>
        /// Keep VersionString matching Revision; nothing here ties them together.
        /// </summary>
        public const int Revision = 80297;
        public const string VersionString = "80297";
    }
}
