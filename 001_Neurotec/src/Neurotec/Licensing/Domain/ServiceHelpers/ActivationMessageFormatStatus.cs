/*
 * Results of checking an activation message's format; Ok is pinned to 100.
 */
namespace Neurotec.Licensing.Domain.ServiceHelpers
{
    public enum ActivationMessageFormatStatus
    {
        BadLength,
        WrongFormat,
        WrongChecksum,
        Ok = 100
    }
}
