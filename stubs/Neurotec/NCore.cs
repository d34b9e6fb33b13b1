// Stand-in for the maker's core .NET library (Neurotec.dll): NCore, native string buffers for the stand-in native libraries' string calls.
using System;
using System.Runtime.InteropServices;

namespace Neurotec
{
	public static class NCore
	{
		public const string DllName = "NCore.dll";

		/// <summary>
		/// A native buffer of Count characters, freed on Dispose.
		/// </summary>
		public sealed class NativeString : IDisposable
		{
			internal NativeString(int count)
			{
				Count = count;
				Ptr = Marshal.AllocHGlobal(count * Marshal.SystemDefaultCharSize);
			}

			public IntPtr Ptr { get; private set; }

			public int Count { get; private set; }

			public void Dispose()
			{
				Marshal.FreeHGlobal(Ptr);
				Ptr = IntPtr.Zero;
			}
		}

		public static NativeString GetNativeString(int count)
		{
			return new NativeString(count);
		}

		/// <summary>
		/// Checks a string-length result and allocates room for that many characters and the terminator.
		/// </summary>
		public static NativeString GetNativeStringWithCheck(int result)
		{
			NResult.Check(result);
			return GetNativeString(result + 1);
		}

		public static string GetString(IntPtr ptr)
		{
			return Marshal.PtrToStringAuto(ptr);
		}

		public static string GetStringWithCheck(NativeString nativeString, int result)
		{
			NResult.Check(result);
			return GetString(nativeString.Ptr);
		}
	}
}
