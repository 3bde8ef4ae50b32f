/*
 * Maps the read/write access enum to its DTO form and back, one member at a time, for Read, Write
 * and ReadAndWrite.
 */
using System;
using FenviDor.Mqtt;

namespace FenviDor.Hmi.Models.Mqtt
{
    public static class ReadAndWriteTypeExtension
    {
        /// <summary>
        /// Each of the three members pairs with the DTO member of the same name. A member added to
        /// either enum needs a case in both methods.
        /// </summary>
        public static ReadAndWriteTypeDto ToDto(this ReadAndWriteType readAndWriteType)
        {
            switch (readAndWriteType)
            {
                case ReadAndWriteType.Read:
                    return ReadAndWriteTypeDto.Read;
                case ReadAndWriteType.Write:
                    return ReadAndWriteTypeDto.Write;
                case ReadAndWriteType.ReadAndWrite:
                    return ReadAndWriteTypeDto.ReadAndWrite;
                // Any other value, for example an undefined integer cast to the enum, throws an
                // InvalidCastException whose message holds the type name and the numeric value.
                default:
                    throw new InvalidCastException("unknown type:" + readAndWriteType.GetType() + "." +
                                                   readAndWriteType);
            }
        }

        public static ReadAndWriteType FromDto(this ReadAndWriteTypeDto readAndWriteTypeDto)
        {
            switch (readAndWriteTypeDto)
            {
                case ReadAndWriteTypeDto.Read:
                    return ReadAndWriteType.Read;
                case ReadAndWriteTypeDto.Write:
                    return ReadAndWriteType.Write;
                case ReadAndWriteTypeDto.ReadAndWrite:
                    return ReadAndWriteType.ReadAndWrite;
                default:
                    throw new InvalidCastException("unknown type:" + readAndWriteTypeDto.GetType() + "." +
                                                   readAndWriteTypeDto);
            }
        }
    }
}
