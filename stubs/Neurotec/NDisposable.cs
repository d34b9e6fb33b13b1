// Stand-in for the maker's core .NET library (Neurotec.dll): NDisposable, the base of objects that hold native resources.
using System;

namespace Neurotec
{
	public abstract class NDisposable : IDisposable
	{
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected abstract void Dispose(bool disposing);
	}
}
