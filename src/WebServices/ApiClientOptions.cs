/*
 * An options class with no members, so it carries no settings at all.
 */
namespace Eltador.WebServices
{
    public class ApiClientOptions
    {
    }
}
