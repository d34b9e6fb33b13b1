// Stand-in for the maker's core .NET library (Neurotec.dll): NModule, the description a native library of the stand-ins gives of itself.
using System;
using System.Runtime.InteropServices;

namespace Neurotec
{
	[Flags]
	public enum NModuleOptions
	{
		None = 0
	}

	public sealed class NModule : NObject
	{
		private delegate int GetStringPlain(HNObject hModule, IntPtr szValue, int valueSize);

		#region Native

		[DllImport(NCore.DllName)]
		private static extern int NModuleGetTitle(HNObject hModule, IntPtr szValue, int valueSize);

		[DllImport(NCore.DllName)]
		private static extern int NModuleGetProduct(HNObject hModule, IntPtr szValue, int valueSize);

		[DllImport(NCore.DllName)]
		private static extern int NModuleGetCompany(HNObject hModule, IntPtr szValue, int valueSize);

		[DllImport(NCore.DllName)]
		private static extern int NModuleGetCopyright(HNObject hModule, IntPtr szValue, int valueSize);

		[DllImport(NCore.DllName)]
		private static extern int NModuleGetActivated(HNObject hModule, IntPtr szValue, int valueSize);

		[DllImport(NCore.DllName)]
		private static extern int NModuleGetVersion(HNObject hModule, out int major, out int minor, out int build, out int revision);

		[DllImport(NCore.DllName)]
		private static extern int NModuleGetOptions(HNObject hModule, out NModuleOptions options);

		#endregion

		internal NModule(HNObject handle)
			: base(handle)
		{
		}

		private string GetString(GetStringPlain getString)
		{
			using (var value = NCore.GetNativeStringWithCheck(getString(SafeHandle, IntPtr.Zero, 0)))
			{
				return NCore.GetStringWithCheck(value, getString(SafeHandle, value.Ptr, value.Count));
			}
		}

		public string Title { get { return GetString(NModuleGetTitle); } }

		public string Product { get { return GetString(NModuleGetProduct); } }

		public string Company { get { return GetString(NModuleGetCompany); } }

		public string Copyright { get { return GetString(NModuleGetCopyright); } }

		/// <summary>
		/// Which licences of the module are activated.
		/// </summary>
		public string Activated { get { return GetString(NModuleGetActivated); } }

		public Version Version
		{
			get
			{
				int major, minor, build, revision;
				NResult.Check(NModuleGetVersion(SafeHandle, out major, out minor, out build, out revision));
				return new Version(major, minor, build, revision);
			}
		}

		public NModuleOptions Options
		{
			get
			{
				NModuleOptions options;
				NResult.Check(NModuleGetOptions(SafeHandle, out options));
				return options;
			}
		}
	}
}
