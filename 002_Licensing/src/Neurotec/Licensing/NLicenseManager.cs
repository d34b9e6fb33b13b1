/*
 * Wraps a native license manager library through P/Invoke: a static class generates serials and
 * licenses, reads license counts and product data, and enumerates dongles, while NLicManDongle
 * answers queries about one dongle. Each wrapper passes the native status code to NResult.Check
 * before any out value or buffer is used, so failures surface as exceptions. String results are
 * read from a native buffer that is either a fixed maximum size or sized by a first call made with
 * no buffer. FindNextDongle takes no argument, so the enumeration position is kept inside the
 * native library between it and FindFirstDongle.
 */
using System;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Diagnostics;
using Neurotec;

#pragma warning disable 1591 // Missing XML comment for publicly visible type or member

namespace Neurotec.Licensing
{
    public static class NLicenseManager
    {
        public const string DllName = "NLicenseManager";

        /// <summary>
        /// Capacity given to NCore.GetNativeString for the serial buffer; the native call receives
        /// the buffer's Count as its limit, so a serial longer than this cannot be returned.
        /// </summary>
        private const int MaxSerialLength = 39;
        /// <summary>
        /// Capacity of the license buffer, passed the same way as MaxSerialLength.
        /// </summary>
        private const int MaxLicenseLength = 6400;
        private static readonly ArrayList DongleList = new ArrayList();

        #region Native

        [DllImport(DllName, EntryPoint = "NLicenseManagerModuleOf")]
        private static extern int NLicenseManagerModuleOf(out IntPtr hValue);

        [DllImport(DllName, EntryPoint = "NLicManGetInfo", CharSet = CharSet.Auto)]
        private static extern int NLicManGetInfo(IntPtr pValue);

        [DllImport(DllName, EntryPoint = "NLicManGenerateSerial", CharSet = CharSet.Auto)]
        private static extern int NLicManGenerateSerial(uint productId, int serialNumber, out int distributorId, IntPtr szValue, int snBufLength);

        [DllImport(DllName, EntryPoint = "NLicManGenerateLicense", CharSet = CharSet.Auto)]
        private static extern int NLicManGenerateLicense(string id, out int serialNumber, out uint productId, IntPtr szValue, int licBufLength);

        [DllImport(DllName, EntryPoint = "NLicManGetLicenseCountEx")]
        private static extern int NLicManGetLicenseCountEx(uint product, NLicenseType licenseType, out int count);

        [DllImport(DllName, EntryPoint = "NLicManGetLicenseData", CharSet = CharSet.Auto)]
        private static extern int NLicManGetLicenseData(string id, out int serialNumber, out uint productId, out int distributorId);

        [DllImport(DllName, EntryPoint = "NLicManFindFirstDongle")]
        private static extern int NLicManFindFirstDongle(out HNObject hDongle);

        [DllImport(DllName, EntryPoint = "NLicManFindNextDongle")]
        private static extern int NLicManFindNextDongle(out HNObject hDongle);

        [DllImport(DllName, EntryPoint = "NLicManGetProductIds")]
        private static extern int NLicManGetProductIds([Out] uint[] productIds);

        [DllImport(DllName, EntryPoint = "NLicManIsLicenseTypeSupported")]
        private static extern int NLicManIsLicenseTypeSupported(uint productId, NLicenseType licenseType, out bool isSupported);

        [DllImport(DllName, EntryPoint = "NLicManGetShortProductNameEx", CharSet = CharSet.Auto)]
        private static extern int NLicManGetShortProductNameEx(uint productId, NLicenseType licenseType, IntPtr szValue, int valueSize);

        [DllImport(DllName, EntryPoint = "NLicManGetLongProductNameEx", CharSet = CharSet.Auto)]
        private static extern int NLicManGetLongProductNameEx(uint productId, NLicenseType licenseType, IntPtr szValue, int valueSize);

        #endregion

        /// <summary>
        /// Each read asks the native library for its module object through the
        /// NLicenseManagerModuleOf entry point; nothing is cached on the managed side.
        /// </summary>
        public static NModule NativeModule
        {
            [DebuggerStepThrough]
            get { return NObject.GetObject<NModule>(new NObject.GetObjectPlain(NLicenseManagerModuleOf), false); }
        }

        [System.Obsolete("Use NativeModule instead.")]
        public static NLibraryInfo GetInfo()
        {
            // The native info call is handed to NLibraryInfo.Retrieve as a delegate, which
            // performs the call and builds the result.
            return NLibraryInfo.Retrieve(new NLibraryGetInfo(NLicManGetInfo));
        }

        /// <summary>
        /// Allocates a fixed-size native buffer, lets the native side write the serial into it and
        /// converts it only after NResult.Check has passed, so a failed call throws instead of
        /// returning buffer contents.
        /// </summary>
        public static String GenerateSerial(uint productId, int sequenceNumber, out int distributorId)
        {
            using (var serial = NCore.GetNativeString(MaxSerialLength))
            {
                NResult.Check(NLicManGenerateSerial(productId, sequenceNumber, out distributorId, 
                    serial.Ptr, serial.Count));
                // The conversion must stay inside the using block, because disposing the buffer
                // releases the memory that serial.Ptr points to.
                return NCore.GetString(serial.Ptr);
            }
        }

        /// <summary>
        /// Same buffer pattern as GenerateSerial but with the larger license capacity; the sequence
        /// number and product id come back as out values from the same native call.
        /// </summary>
        public static String GenerateLicense(string id, out int sequenceNumber, out uint productId)
        {
            using (var license = NCore.GetNativeString(MaxLicenseLength))
            {
                NResult.Check(NLicManGenerateLicense(id, out sequenceNumber, out productId,
                    license.Ptr, license.Count));
                return NCore.GetString(license.Ptr);
            }
        }

        [System.Obsolete("Use GetLicenseCount(uint, NLicenseType) instead.")]
        public static int GetLicenseCount(uint productId)
        {
            // Forwards with SingleComputer as the license type, so it returns the same as the
            // two-argument overload called with that type.
            return GetLicenseCount(productId, NLicenseType.SingleComputer);
        }

        public static int GetLicenseCount(uint productId, NLicenseType licenseType)
        {
            int count;
            NResult.Check(NLicManGetLicenseCountEx(productId, licenseType, out count));
            return count;
        }

        /// <summary>
        /// All three values are set by the single native call; if NResult.Check throws, the caller
        /// never sees them.
        /// </summary>
        public static void GetLicenseData(string id, out int sequenceNumber, out uint productId, out int distributorId)
        {
            NResult.Check(NLicManGetLicenseData(id, out sequenceNumber, out productId, out distributorId));
        }

        public static uint[] GetProductIds()
        {
            // With a null array the native call returns the number of product ids instead of
            // filling anything, and the same value is checked as a status code before it is used
            // as an array length.
            int count = NLicManGetProductIds(null);
            NResult.Check(count);
            uint[] productIds = new uint[count];
            // The second call fills the array sized by the first; if the count is zero an empty
            // array is returned.
            NResult.Check(NLicManGetProductIds(productIds));
            return productIds;
        }

        public static bool IsLicenseTypeSupported(uint productId, NLicenseType licenseType)
        {
            bool isSupported;
            NResult.Check(NLicManIsLicenseTypeSupported(productId, licenseType, out isSupported));
            return isSupported;
        }

        [System.Obsolete("Use GetShortProductName(uint, NLicenseType) instead.")]
        public static String GetShortProductName(uint productId)
        {
            return GetShortProductName(productId, NLicenseType.SingleComputer);
        }

        public static String GetShortProductName(uint productId, NLicenseType licenseType)
        {
            // The first call, with a null pointer and zero size, reports the needed length, which
            // GetNativeStringWithCheck checks and uses to allocate; the second call fills that
            // buffer and GetStringWithCheck checks its result before reading.
            using (var name = NCore.GetNativeStringWithCheck(NLicManGetShortProductNameEx(productId, licenseType, IntPtr.Zero, 0)))
            {
                return NCore.GetStringWithCheck(name, NLicManGetShortProductNameEx(productId, licenseType, name.Ptr, name.Count));
            }
        }

        [System.Obsolete("Use GetLongProductName(uint, NLicenseType) instead.")]
        public static String GetLongProductName(uint productId)
        {
            return GetLongProductName(productId, NLicenseType.SingleComputer);
        }

        public static String GetLongProductName(uint productId, NLicenseType licenseType)
        {
            // Same two-call sizing as GetShortProductName, only against the long-name entry point.
            using (var name = NCore.GetNativeStringWithCheck(NLicManGetLongProductNameEx(productId, licenseType, IntPtr.Zero, 0)))
            {
                return NCore.GetStringWithCheck(name, NLicManGetLongProductNameEx(productId, licenseType, name.Ptr, name.Count));
            }
        }

        /// <summary>
        /// Once the native call succeeds, the handle is owned here until it is wrapped; if wrapping
        /// throws, the handle is disposed so the native object is released, and the exception is
        /// rethrown.
        /// </summary>
        public static NLicManDongle FindFirstDongle()
        {
            HNObject handle;
            NResult.Check(NLicManFindFirstDongle(out handle));
            try
            {
                return NObject.FromHandle<NLicManDongle>(handle);
            }
            catch
            {
                handle.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Uses the same handle-ownership rule as FindFirstDongle, disposing the handle if wrapping
        /// fails.
        /// </summary>
        public static NLicManDongle FindNextDongle()
        {
            HNObject handle;
            NResult.Check(NLicManFindNextDongle(out handle));
            try
            {
                return NObject.FromHandle<NLicManDongle>(handle);
            }
            catch
            {
                handle.Dispose();
                throw;
            }
        }
    }

    /// <summary>
    /// Managed view of one native dongle object; its queries go through SafeHandle, so each value
    /// comes from a new native call.
    /// </summary>
    public sealed class NLicManDongle : NObject
    {
        #region Native

        [DllImport(NLicenseManager.DllName, EntryPoint = "NLicManDongleTypeOf")]
        private static extern int NLicManDongleTypeOf(out IntPtr hValue);

        [DllImport(NLicenseManager.DllName, EntryPoint = "NLicManDongleGetDistributorId")]
        private static extern int NLicManDongleGetDistributorId(HNObject hDongle, out int distributorId);

        [DllImport(NLicenseManager.DllName, EntryPoint = "NLicManDongleGetHardwareId")]
        private static extern int NLicManDongleGetHardwareId(HNObject hDongle, out uint hardwareId);

        [DllImport(NLicenseManager.DllName, EntryPoint = "NLicManDongleGetLicenseCountEx")]
        private static extern int NLicManDongleGetLicenseCountEx(HNObject hDongle, uint productId, NLicenseType licenseType, out int count);

        #endregion

        static NLicManDongle()
        {
            // Registers the native dongle type with a factory that calls the private constructor,
            // which lets NObject build NLicManDongle instances from handles such as those returned
            // by the dongle search.
            RegisterType(new GetObjectPlain(NLicManDongleTypeOf), (HNObject h) => { return new NLicManDongle(h); }, Type.EmptyTypes);
        }

        /// <summary>
        /// Hides the inherited NativeType so that it returns the dongle's own native type, not the
        /// base one.
        /// </summary>
        public new static NType NativeType
        {
            [DebuggerStepThrough]
            get { return GetObject<NType>(new GetObjectPlain(NLicManDongleTypeOf), false); }
        }

        #region Internal

        /// <summary>
        /// Private, so instances come only from the registered factory.
        /// </summary>
        private NLicManDongle(HNObject handle)
            : base(handle)
        {

        }

        #endregion

        [System.Obsolete("Use GetLicenseCount(uint, NLicenseType) instead.")]
        public int GetLicenseCount(uint productId)
        {
            // Defaults to SingleComputer, matching the static GetLicenseCount overload.
            return GetLicenseCount(productId, NLicenseType.SingleComputer);
        }

        public int GetLicenseCount(uint productId, NLicenseType licenseType)
        {
            int count;
            NResult.Check(NLicManDongleGetLicenseCountEx(SafeHandle, productId, licenseType, out count));
            return count;
        }

        #region Parameters

        /// <summary>
        /// Not cached, so each read is a native call that can throw through NResult.Check.
        /// </summary>
        public int DistributorId
        {
            get
            {
                int distributorId;
                NResult.Check(NLicManDongleGetDistributorId(SafeHandle, out distributorId));
                return distributorId;
            }
        }

        public uint HardwareId
        {
            get
            {
                uint value;
                NResult.Check(NLicManDongleGetHardwareId(SafeHandle, out value));
                return value;
            }
        }

        #endregion

        #region Object Members

        /// <summary>
        /// Because DistributorId queries the native object, ToString can throw rather than return
        /// text.
        /// </summary>
        public override string ToString()
        {
            return DistributorId.ToString();
        }

        #endregion
    }
}

#pragma warning restore 1591 // Missing XML comment for publicly visible type or member
