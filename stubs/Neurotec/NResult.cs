// Stand-in for the maker's core .NET library (Neurotec.dll): NResult, turning a negative native result into an exception with the NCore stand-in's message.
using System;
using System.Runtime.InteropServices;

namespace Neurotec
{
	public static class NResult
	{
		[DllImport(NCore.DllName)]
		private static extern int NErrorGetMessage(int code, IntPtr szValue, int valueSize);

		public static void Check(int result)
		{
			if (result >= 0)
			{
				return;
			}
			using (var message = NCore.GetNativeString(Math.Max(NErrorGetMessage(result, IntPtr.Zero, 0), 0) + 1))
			{
				string text = NErrorGetMessage(result, message.Ptr, message.Count) >= 0 ? NCore.GetString(message.Ptr) : null;
				throw new Exception(string.Format("{0} (error {1})", text, result));
			}
		}
	}
}
