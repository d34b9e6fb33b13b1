// Stand-in for the maker's core .NET library (Neurotec.dll): HNObject, a handle to a native object of the NCore stand-in.
using System;
using System.Runtime.InteropServices;

namespace Neurotec
{
	public sealed class HNObject : SafeHandle
	{
		[DllImport(NCore.DllName)]
		private static extern void NObjectUnref(IntPtr hObject);

		public HNObject()
			: base(IntPtr.Zero, true)
		{
		}

		internal HNObject(IntPtr handle, bool ownsHandle)
			: base(IntPtr.Zero, ownsHandle)
		{
			SetHandle(handle);
		}

		public override bool IsInvalid
		{
			get { return handle == IntPtr.Zero; }
		}

		protected override bool ReleaseHandle()
		{
			NObjectUnref(handle);
			return true;
		}
	}
}
