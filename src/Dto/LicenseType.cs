/*
 * License categories; Undefined comes first and so is the default value.
 */
namespace Eltador.License.Dto
{
    public enum LicenseType
    {
        Undefined,
        Fixed,
        Floating,
        Trial,
        Offline,
        GracePeriod
    }
}
