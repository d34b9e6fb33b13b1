// Stand-in for the maker's core .NET library (Neurotec.dll): NLibraryInfo, the older library-information record a native library fills.
using System;
using System.Runtime.InteropServices;

namespace Neurotec
{
	public delegate int NLibraryGetInfo(IntPtr pValue);

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public sealed class NLibraryInfo
	{
		public int MajorVersion;
		public int MinorVersion;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string Title;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string Product;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string Company;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string Copyright;

		public static NLibraryInfo Retrieve(NLibraryGetInfo getInfo)
		{
			IntPtr pValue = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NLibraryInfo)));
			try
			{
				NResult.Check(getInfo(pValue));
				return (NLibraryInfo)Marshal.PtrToStructure(pValue, typeof(NLibraryInfo));
			}
			finally
			{
				Marshal.FreeHGlobal(pValue);
			}
		}
	}
}
