/*
 * Three kinds of DLL type: managed, unmanaged, or not a DLL.
 */
namespace Neurotec.LicenseCommon
{
    public enum NDllType
    {
        Managed,
        Unmanaged,
        NotDll
    }
}
