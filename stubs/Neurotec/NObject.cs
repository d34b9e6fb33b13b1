// Stand-in for the maker's core .NET library (Neurotec.dll): NObject, a managed object over a native object of the NCore stand-in, built by the factory registered for its native type.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Neurotec
{
	public class NObject : NDisposable
	{
		public delegate int GetObjectPlain(out IntPtr hValue);

		private static readonly Dictionary<IntPtr, Func<HNObject, NObject>> Factories = new Dictionary<IntPtr, Func<HNObject, NObject>>();

		#region Native

		[DllImport(NCore.DllName)]
		private static extern int NObjectGetType(HNObject hObject, out IntPtr hType);

		[DllImport(NCore.DllName)]
		private static extern int NObjectTypeOf(out IntPtr hValue);

		[DllImport(NCore.DllName)]
		private static extern int NTypeTypeOf(out IntPtr hValue);

		[DllImport(NCore.DllName)]
		private static extern int NModuleTypeOf(out IntPtr hValue);

		#endregion

		static NObject()
		{
			RegisterType(NTypeTypeOf, h => new NType(h), Type.EmptyTypes);
			RegisterType(NModuleTypeOf, h => new NModule(h), Type.EmptyTypes);
		}

		public NObject(HNObject handle)
		{
			SafeHandle = handle;
		}

		public HNObject SafeHandle { get; private set; }

		public static NType NativeType
		{
			get { return GetObject<NType>(NObjectTypeOf, false); }
		}

		/// <summary>
		/// Maps the native type that typeOf returns to the factory that wraps handles of that type.
		/// </summary>
		protected static void RegisterType(GetObjectPlain typeOf, Func<HNObject, NObject> factory, Type[] interfaceTypes)
		{
			IntPtr hType;
			NResult.Check(typeOf(out hType));
			lock (Factories)
			{
				Factories[hType] = factory;
			}
		}

		/// <summary>
		/// Wraps the object that getObject returns; ownsHandle tells whether the wrapper releases it.
		/// </summary>
		public static T GetObject<T>(GetObjectPlain getObject, bool ownsHandle) where T : NObject
		{
			IntPtr hValue;
			NResult.Check(getObject(out hValue));
			return FromHandle<T>(new HNObject(hValue, ownsHandle));
		}

		/// <summary>
		/// Null for an empty handle; otherwise the object the factory of the handle's native type builds.
		/// </summary>
		public static T FromHandle<T>(HNObject handle) where T : NObject
		{
			if (handle == null || handle.IsInvalid)
			{
				return null;
			}
			// T registers its native type in its static constructor.
			RuntimeHelpers.RunClassConstructor(typeof(T).TypeHandle);
			IntPtr hType;
			NResult.Check(NObjectGetType(handle, out hType));
			Func<HNObject, NObject> factory;
			lock (Factories)
			{
				if (!Factories.TryGetValue(hType, out factory))
				{
					throw new InvalidOperationException("No managed type is registered for the native type of the handle");
				}
			}
			return (T)factory(handle);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				SafeHandle.Dispose();
			}
		}
	}
}
