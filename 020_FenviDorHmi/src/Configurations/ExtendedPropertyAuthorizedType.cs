/*
 * Two ways of authorization: by code or remote.
 */
namespace FenviDor.Hmi.Configurations
{
    public enum ExtendedPropertyAuthorizedType
    {
        Code,
        Remote
    }
}
