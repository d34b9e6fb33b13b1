// Stand-in for the maker's licensing client (Neurotec.Licensing.dll): obtains and releases licences through the NLicensing stand-in, which refuses every obtain as a licence server would.
using System.Runtime.InteropServices;

namespace Neurotec.Licensing
{
	public static class NLicensingClient
	{
		private const string DllName = "NLicensing.dll";

		[DllImport(DllName)]
		private static extern int NLicensingObtain(string name, out bool obtained);

		[DllImport(DllName)]
		private static extern int NLicensingRelease(string name);

		public static bool Obtain(string name)
		{
			bool obtained;
			NResult.Check(NLicensingObtain(name, out obtained));
			return obtained;
		}

		public static void Release(string name)
		{
			NResult.Check(NLicensingRelease(name));
		}
	}
}
