/*
 * Enumerates feature tiers; Undefined comes first and so is the default.
 */
namespace Eltador.License.Dto
{
    public enum LicenseFeatureSet
    {
        Undefined,
        Empty,
        Trial,
        Full
    }
}
