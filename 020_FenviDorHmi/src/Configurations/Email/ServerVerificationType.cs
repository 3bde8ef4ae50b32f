/*
 * Mail server security mode: none, SSL or TLS.
 */
namespace FenviDor.Hmi.Configurations.Email
{
    public enum ServerVerificationType
    {
        None,
        SSL,
        TLS
    }
}
