using System;

namespace FenviDor.Hmi.Configurations.Email
{
    /// <summary>
    /// Converts the mail server's verification between the editor enum and its stored form; None, SSL and TLS in
    /// both directions.
    /// </summary>
    public static class ServerVerificationTypeExtension
    {
        public static ServerVerificationTypeDto ToDto(this ServerVerificationType serverVerificationType)
        {
            switch (serverVerificationType)
            {
                case ServerVerificationType.None:
                    return ServerVerificationTypeDto.None;
                case ServerVerificationType.SSL:
                    return ServerVerificationTypeDto.SSL;
                case ServerVerificationType.TLS:
                    return ServerVerificationTypeDto.TLS;
                default:
                    throw new InvalidCastException("unknown type:" + serverVerificationType.GetType() + "." + serverVerificationType);
            }
        }

        public static ServerVerificationType FromDto(this ServerVerificationTypeDto serverVerificationTypeDto)
        {
            switch (serverVerificationTypeDto)
            {
                case ServerVerificationTypeDto.None:
                    return ServerVerificationType.None;
                case ServerVerificationTypeDto.SSL:
                    return ServerVerificationType.SSL;
                case ServerVerificationTypeDto.TLS:
                    return ServerVerificationType.TLS;
                default:
                    throw new InvalidCastException("unknown type:" + serverVerificationTypeDto.GetType() + "." + serverVerificationTypeDto);
            }
        }
    }
}
