/*
 * Converts the component-side MQTT setting enums to and from their DTO counterparts in
 * FenviDor.IotMqtt.TypeDto, with one ToDto and one FromDto extension method per enum, so callers
 * write value.ConnectTypeToDto() or dto.ConnectTypeFromDto(). Each method is a single switch that
 * pairs members by name, so the two enums need not share underlying numbers. A plain cast would
 * depend on the numbers matching. Every switch ends in a default arm that returns a fixed fallback
 * member, so an unlisted or out-of-range value never throws but is replaced. A value survives
 * ToDto followed by FromDto unchanged only when both switches list it; any other value comes back
 * as the fallback. The methods keep no state, so they can be called in any order.
 */
using System;
using FenviDor.Components.Parts.IOT.MQTT.Common;
using AttributeDataType = FenviDor.Components.Parts.IOT.MQTT.Common.AttributeDataType;
using AttributeDataTypeDto = FenviDor.IotMqtt.TypeDto.AttributeDataTypeDto;

namespace FenviDor.Components.Parts.IOT.MQTT.TypeExtension
{
    /// <summary>
    /// form与dto的转换类
    /// </summary>
    public static class IotMqttDtoToForm
    {
        /// <summary>
        /// 转换 AlgorithmType 到 AlgorithmTypeDto。
        /// </summary>
        /// <param name="algorithmType">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// AlgorithmTypeDto类型。
        /// </returns>
        public static FenviDor.IotMqtt.TypeDto.AlgorithmTypeDto AlgorithmTypeToDto(this AlgorithmType algorithmType)
        {
            // Only Brotli has a case, and the default arm also returns Brotli, so every input
            // yields AlgorithmTypeDto.Brotli. That includes an integer cast to AlgorithmType that
            // names no member.
            switch (algorithmType)
            {
                // A member added to AlgorithmType needs its own case here and in
                // AlgorithmTypeFromDto. Without both, it is written out as Brotli and read back as
                // Brotli, and the chosen algorithm is lost on the round trip.
                case AlgorithmType.Brotli:
                    return FenviDor.IotMqtt.TypeDto.AlgorithmTypeDto.Brotli;
                default:
                    return FenviDor.IotMqtt.TypeDto.AlgorithmTypeDto.Brotli;
            }
        }

        /// <summary>
        /// 转换 AlgorithmTypeDto 到 AlgorithmType。
        /// </summary>
        /// <param name="algorithmTypeDto">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// AlgorithmType类型。
        /// </returns>
        public static AlgorithmType AlgorithmTypeFromDto(
            this FenviDor.IotMqtt.TypeDto.AlgorithmTypeDto algorithmTypeDto)
        {
            // This mirrors AlgorithmTypeToDto. Both arms give AlgorithmType.Brotli, so reading a
            // DTO back always yields Brotli whatever value was stored in it.
            switch (algorithmTypeDto)
            {
                case FenviDor.IotMqtt.TypeDto.AlgorithmTypeDto.Brotli:
                    return AlgorithmType.Brotli;
                default:
                    return AlgorithmType.Brotli;
            }
        }

        /// <summary>
        /// 转换 ConnectType 到 ConnectTypeDto。
        /// </summary>
        /// <param name="connectType">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// ConnectTypeDto类型。
        /// </returns>
        public static FenviDor.IotMqtt.TypeDto.ConnectTypeDto ConnectTypeToDto(this ConnectType connectType)
        {
            // Members are matched by name rather than cast, so ConnectType and ConnectTypeDto may
            // number TCPCConnect and TCPThicken differently without changing the result.
            switch (connectType)
            {
                case ConnectType.TCPCConnect:
                    return FenviDor.IotMqtt.TypeDto.ConnectTypeDto.TCPCConnect;
                case ConnectType.TCPThicken:
                    return FenviDor.IotMqtt.TypeDto.ConnectTypeDto.TCPThicken;
                // This is the fallback for any value outside the two listed members. For example,
                // (ConnectType)5 maps to TCPCConnect here instead of raising an exception.
                default:
                    return FenviDor.IotMqtt.TypeDto.ConnectTypeDto.TCPCConnect;
            }
        }

        /// <summary>
        /// 转换 ConnectTypeDto 到 ConnectType。
        /// </summary>
        /// <param name="connectTypeDto">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// ConnectType类型。
        /// </returns>
        public static ConnectType ConnectTypeFromDto(
            this FenviDor.IotMqtt.TypeDto.ConnectTypeDto connectTypeDto)
        {
            // This is the inverse of ConnectTypeToDto. TCPThicken survives a ToDto then FromDto
            // round trip because both switches list it. The fallback on each side is TCPCConnect,
            // so the two directions agree on unlisted input.
            switch (connectTypeDto)
            {
                case FenviDor.IotMqtt.TypeDto.ConnectTypeDto.TCPCConnect:
                    return ConnectType.TCPCConnect;
                case FenviDor.IotMqtt.TypeDto.ConnectTypeDto.TCPThicken:
                    return ConnectType.TCPThicken;
                // A DTO value with no case above, for instance (ConnectTypeDto)3, is read as
                // TCPCConnect.
                default:
                    return ConnectType.TCPCConnect;
            }
        }

        /// <summary>
        /// 转换 MqttStorageType 到 MqttStorageTypeDto。
        /// </summary>
        /// <param name="mqttStorageType">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// MqttStorageTypeDto类型。
        /// </returns>
        public static FenviDor.IotMqtt.TypeDto.MqttStorageTypeDto MqttStorageTypeToDto(this FenviDor.HMI.IOT.MQTT.Library.Common.MqttStorageType mqttStorageType)
        {
            // The source enum is written with its full FenviDor.HMI.IOT.MQTT.Library.Common path,
            // not the imported Common namespace. The three storage members are therefore matched
            // against that type, and the parameter must be of that type for the extension method
            // to apply.
            switch (mqttStorageType)
            {
                // Locality, SDCard and UDisk each return the DTO member of the same name. Their
                // order in the switch does not matter, because every case returns at once.
                case FenviDor.HMI.IOT.MQTT.Library.Common.MqttStorageType.Locality:
                    return FenviDor.IotMqtt.TypeDto.MqttStorageTypeDto.Locality;
                case FenviDor.HMI.IOT.MQTT.Library.Common.MqttStorageType.SDCard:
                    return FenviDor.IotMqtt.TypeDto.MqttStorageTypeDto.SDCard;
                case FenviDor.HMI.IOT.MQTT.Library.Common.MqttStorageType.UDisk:
                    return FenviDor.IotMqtt.TypeDto.MqttStorageTypeDto.UDisk;
                // Any other value falls back to Locality. For example, (MqttStorageType)7 would be
                // sent as MqttStorageTypeDto.Locality.
                default:
                    return FenviDor.IotMqtt.TypeDto.MqttStorageTypeDto.Locality;
            }
        }

        /// <summary>
        /// 转换 MqttStorageTypeDto 到 MqttStorageType。
        /// </summary>
        /// <param name="mqttStorageTypeDto">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// MqttStorageType类型。
        /// </returns>
        public static FenviDor.HMI.IOT.MQTT.Library.Common.MqttStorageType MqttStorageTypeFromDto(
            this FenviDor.IotMqtt.TypeDto.MqttStorageTypeDto mqttStorageTypeDto)
        {
            // This is the inverse of MqttStorageTypeToDto. Locality, SDCard and UDisk each map to
            // the same-named member, so these three round-trip unchanged.
            switch (mqttStorageTypeDto)
            {
                case FenviDor.IotMqtt.TypeDto.MqttStorageTypeDto.Locality:
                    return FenviDor.HMI.IOT.MQTT.Library.Common.MqttStorageType.Locality;
                case FenviDor.IotMqtt.TypeDto.MqttStorageTypeDto.SDCard:
                    return FenviDor.HMI.IOT.MQTT.Library.Common.MqttStorageType.SDCard;
                case FenviDor.IotMqtt.TypeDto.MqttStorageTypeDto.UDisk:
                    return FenviDor.HMI.IOT.MQTT.Library.Common.MqttStorageType.UDisk;
                // An unlisted DTO value is read as Locality, the same fallback as the forward
                // direction. A stray value therefore settles on Locality and stays there through
                // later round trips.
                default:
                    return FenviDor.HMI.IOT.MQTT.Library.Common.MqttStorageType.Locality;
            }
        }

        /// <summary>
        /// 转换 MqttVersionType 到 MqttVersionTypeDto。
        /// </summary>
        /// <param name="mqttVersionType">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// MqttVersionTypeDto类型。
        /// </returns>
        public static FenviDor.IotMqtt.TypeDto.MqttVersionTypeDto MqttVersionTypeToDto(this MqttVersionType mqttVersionType)
        {
            // A and B map to the same-named DTO members. The switch treats them only as names, so
            // nothing here depends on what either one selects elsewhere.
            switch (mqttVersionType)
            {
                case MqttVersionType.A:
                    return FenviDor.IotMqtt.TypeDto.MqttVersionTypeDto.A;
                case MqttVersionType.B:
                    return FenviDor.IotMqtt.TypeDto.MqttVersionTypeDto.B;
                // Values other than A and B become A. For example, (MqttVersionType)2 is sent as
                // MqttVersionTypeDto.A.
                default:
                    return FenviDor.IotMqtt.TypeDto.MqttVersionTypeDto.A;
            }
        }

        /// <summary>
        /// 转换 MqttVersionTypeDto 到 MqttVersionType。
        /// </summary>
        /// <param name="mqttVersionTypeDto">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// MqttVersionType类型。
        /// </returns>
        public static MqttVersionType MqttVersionTypeFromDto(
            this FenviDor.IotMqtt.TypeDto.MqttVersionTypeDto mqttVersionTypeDto)
        {
            // This is the inverse of MqttVersionTypeToDto. A and B round-trip unchanged because
            // both switches list them.
            switch (mqttVersionTypeDto)
            {
                case FenviDor.IotMqtt.TypeDto.MqttVersionTypeDto.A:
                    return MqttVersionType.A;
                case FenviDor.IotMqtt.TypeDto.MqttVersionTypeDto.B:
                    return MqttVersionType.B;
                // A DTO version with no case, such as (MqttVersionTypeDto)4, is read as A,
                // matching the forward fallback.
                default:
                    return MqttVersionType.A;
            }
        }

        /// <summary>
        /// 转换 ProxyPlatformType 到 ProxyPlatformTypeDto。
        /// </summary>
        /// <param name="proxyPlatformType">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// ProxyPlatformTypeDto类型。
        /// </returns>
        public static FenviDor.IotMqtt.TypeDto.ProxyPlatformTypeDto ProxyPlatformTypeToDto(this ProxyPlatformType proxyPlatformType)
        {
            // As with the algorithm mapping, the single case and the default both give Torvoto, so
            // the result does not depend on the input.
            switch (proxyPlatformType)
            {
                case ProxyPlatformType.Torvoto:
                    return FenviDor.IotMqtt.TypeDto.ProxyPlatformTypeDto.Torvoto;
                default:
                    return FenviDor.IotMqtt.TypeDto.ProxyPlatformTypeDto.Torvoto;
            }
        }

        /// <summary>
        /// 转换 ProxyPlatformTypeDto 到 ProxyPlatformType。
        /// </summary>
        /// <param name="proxyPlatformTypeDto">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// ProxyPlatformType类型。
        /// </returns>
        public static ProxyPlatformType ProxyPlatformTypeFromDto(
            this FenviDor.IotMqtt.TypeDto.ProxyPlatformTypeDto proxyPlatformTypeDto)
        {
            // Always returns Torvoto; a new platform value in the DTO enum would load as Torvoto
            // until it gets a case.
            switch (proxyPlatformTypeDto)
            {
                case FenviDor.IotMqtt.TypeDto.ProxyPlatformTypeDto.Torvoto:
                    return ProxyPlatformType.Torvoto;
                default:
                    return ProxyPlatformType.Torvoto;
            }
        }

        /// <summary>
        /// 转换 PushCycleType 到 PushCycleTypeDto。
        /// </summary>
        /// <param name="pushCycleType">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// PushCycleTypeDto类型。
        /// </returns>
        public static FenviDor.IotMqtt.TypeDto.PushCycleTypeDto PushCycleTypeToDto(this PushCycleType pushCycleType)
        {
            // Three push-cycle members are mapped by name: PeriodicPush, ChangePush and
            // VariableChangePush. Each case returns immediately, so the cases can be reordered
            // without affecting the result.
            switch (pushCycleType)
            {
                case PushCycleType.PeriodicPush:
                    return FenviDor.IotMqtt.TypeDto.PushCycleTypeDto.PeriodicPush;
                case PushCycleType.ChangePush:
                    return FenviDor.IotMqtt.TypeDto.PushCycleTypeDto.ChangePush;
                case PushCycleType.VariableChangePush:
                    return FenviDor.IotMqtt.TypeDto.PushCycleTypeDto.VariableChangePush;
                // PeriodicPush is the fallback, so (PushCycleType)9 would be sent as PeriodicPush.
                // A new push mode needs a case here, or it silently becomes periodic.
                default:
                    return FenviDor.IotMqtt.TypeDto.PushCycleTypeDto.PeriodicPush;
            }
        }

        /// <summary>
        /// 转换 PushCycleTypeDto 到 PushCycleType。
        /// </summary>
        /// <param name="pushCycleTypeDto">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// PushCycleType类型。
        /// </returns>
        public static PushCycleType PushCycleTypeFromDto(
            this FenviDor.IotMqtt.TypeDto.PushCycleTypeDto pushCycleTypeDto)
        {
            // This is the inverse of PushCycleTypeToDto. The same three members are listed, so
            // each of them round-trips unchanged.
            switch (pushCycleTypeDto)
            {
                case FenviDor.IotMqtt.TypeDto.PushCycleTypeDto.PeriodicPush:
                    return PushCycleType.PeriodicPush;
                case FenviDor.IotMqtt.TypeDto.PushCycleTypeDto.ChangePush:
                    return PushCycleType.ChangePush;
                case FenviDor.IotMqtt.TypeDto.PushCycleTypeDto.VariableChangePush:
                    return PushCycleType.VariableChangePush;
                // A DTO push cycle with no case is read as PeriodicPush, the same fallback used
                // when writing.
                default:
                    return PushCycleType.PeriodicPush;
            }
        }

        /// <summary>
        /// 转换 TimiUnitType 到 TimiUnitTypeDto。
        /// </summary>
        /// <param name="timiUnitType">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// TimiUnitTypeDto类型。
        /// </returns>
        public static FenviDor.IotMqtt.TypeDto.TimiUnitTypeDto TimiUnitTypeToDto(this TimiUnitType timiUnitType)
        {
            // Unlike most pairs here, only s has a case, and ms is reached through the default
            // arm. So TimiUnitType.ms and every value that names no member both map to
            // TimiUnitTypeDto.ms.
            switch (timiUnitType)
            {
                case TimiUnitType.s:
                    return FenviDor.IotMqtt.TypeDto.TimiUnitTypeDto.s;
                // For example, TimiUnitType.ms and (TimiUnitType)42 both land here and return ms.
                // Any other unit member in TimiUnitType would also come out as ms until it gets
                // its own case.
                default:
                    return FenviDor.IotMqtt.TypeDto.TimiUnitTypeDto.ms;
            }
        }

        /// <summary>
        /// 转换 TimiUnitTypeDto 到 TimiUnitType。
        /// </summary>
        /// <param name="timiUnitTypeDto">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// TimiUnitType类型。
        /// </returns>
        public static TimiUnitType TimiUnitTypeFromDto(
            this FenviDor.IotMqtt.TypeDto.TimiUnitTypeDto timiUnitTypeDto)
        {
            // This is the inverse of TimiUnitTypeToDto with the same shape. s is matched
            // explicitly, and everything else, ms included, is read as ms.
            switch (timiUnitTypeDto)
            {
                case FenviDor.IotMqtt.TypeDto.TimiUnitTypeDto.s:
                    return TimiUnitType.s;
                default:
                    return TimiUnitType.ms;
            }
        }

        /// <summary>
        /// 转换 DeviceIDType 到 DeviceIDTypeDto。
        /// </summary>
        /// <param name="deviceIDType">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// DeviceIDTypeDto类型。
        /// </returns>
        public static FenviDor.IotMqtt.TypeDto.DeviceIDTypeDto DeviceIDTypeToDto(this DeviceIDType deviceIDType)
        {
            // SN and uuid are mapped by name. Because each case returns at once, adding a third
            // identifier type only needs one more case before the default.
            switch (deviceIDType)
            {
                case DeviceIDType.SN:
                    return FenviDor.IotMqtt.TypeDto.DeviceIDTypeDto.SN;
                case DeviceIDType.uuid:
                    return FenviDor.IotMqtt.TypeDto.DeviceIDTypeDto.uuid;
                // An identifier type outside SN and uuid, for example (DeviceIDType)3, is sent as
                // SN.
                default:
                    return FenviDor.IotMqtt.TypeDto.DeviceIDTypeDto.SN;
            }
        }

        /// <summary>
        /// 转换 DeviceIDTypeDto 到 DeviceIDType。
        /// </summary>
        /// <param name="deviceIDTypeDto">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// DeviceIDType类型。
        /// </returns>
        public static DeviceIDType DeviceIDTypeFromDto(
            this FenviDor.IotMqtt.TypeDto.DeviceIDTypeDto deviceIDTypeDto)
        {
            // This is the inverse of DeviceIDTypeToDto. SN and uuid each round-trip unchanged.
            switch (deviceIDTypeDto)
            {
                case FenviDor.IotMqtt.TypeDto.DeviceIDTypeDto.SN:
                    return DeviceIDType.SN;
                case FenviDor.IotMqtt.TypeDto.DeviceIDTypeDto.uuid:
                    return DeviceIDType.uuid;
                // A DTO value with no case is read as SN, the same fallback as the forward
                // direction.
                default:
                    return DeviceIDType.SN;
            }
        }

        /// <summary>
        /// 转换 AuthenticationType 到 AuthenticationTypeDto。
        /// </summary>
        /// <param name="authenticationType">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// AuthenticationTypeDto类型。
        /// </returns>
        public static FenviDor.IotMqtt.TypeDto.AuthenticationTypeDto AuthenticationTypeToDto(this AuthenticationType authenticationType)
        {
            // The custom and SN members are mapped by name. AuthenticationType.SN belongs to this
            // enum and is distinct from DeviceIDType.SN above, and no method here converts one
            // into the other.
            switch (authenticationType)
            {
                case AuthenticationType.custom:
                    return FenviDor.IotMqtt.TypeDto.AuthenticationTypeDto.custom;
                case AuthenticationType.SN:
                    return FenviDor.IotMqtt.TypeDto.AuthenticationTypeDto.SN;
                // Any value outside custom and SN is sent as custom.
                default:
                    return FenviDor.IotMqtt.TypeDto.AuthenticationTypeDto.custom;
            }
        }

        /// <summary>
        /// 转换 AuthenticationTypeDto 到 AuthenticationType。
        /// </summary>
        /// <param name="authenticationTypeDto">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// AuthenticationType类型。
        /// </returns>
        public static AuthenticationType AuthenticationTypeFromDto(
            this FenviDor.IotMqtt.TypeDto.AuthenticationTypeDto authenticationTypeDto)
        {
            // This is the inverse of AuthenticationTypeToDto. custom and SN round-trip unchanged.
            switch (authenticationTypeDto)
            {
                case FenviDor.IotMqtt.TypeDto.AuthenticationTypeDto.custom:
                    return AuthenticationType.custom;
                case FenviDor.IotMqtt.TypeDto.AuthenticationTypeDto.SN:
                    return AuthenticationType.SN;
                // A DTO authentication value with no case falls back to custom, matching the
                // forward direction.
                default:
                    return AuthenticationType.custom;
            }
        }

        /// <summary>
        /// 转换 TimeFormatType 到 TimeFormatTypeDto。
        /// </summary>
        /// <param name="timeFormatType">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// TimeFormatTypeDto类型。
        /// </returns>
        public static FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto TimeFormatTypeToDto(this TimeFormatType timeFormatType)
        {
            // Twelve time-format members are each matched to the DTO member of the same name. The
            // lower-case mm and upper-case MM are separate members, so their cases must stay
            // distinct when this switch is edited.
            switch (timeFormatType)
            {
                case TimeFormatType.y:
                    return FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.y;
                case TimeFormatType.MM:
                    return FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.MM;
                case TimeFormatType.dd:
                    return FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.dd;
                case TimeFormatType.hh:
                    return FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.hh;
                case TimeFormatType.mm:
                    return FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.mm;
                case TimeFormatType.ss:
                    return FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.ss;
                case TimeFormatType.ttt:
                    return FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.ttt;
                // The five unix-prefixed members are separate values, each with its own case.
                // Adding another variant needs a new case on both sides, or it is written out as
                // y.
                case TimeFormatType.unixlongmutc:
                    return FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.unixlongmutc;
                case TimeFormatType.unixlongsutc:
                    return FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.unixlongsutc;
                case TimeFormatType.unixstringmutc:
                    return FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.unixstringmutc;
                case TimeFormatType.unixstringsutc:
                    return FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.unixstringsutc;
                case TimeFormatType.unixfloatmutc:
                    return FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.unixfloatmutc;
                // The fallback is y, so a TimeFormatType value with no case, for instance
                // (TimeFormatType)50, is sent as y.
                default:
                    return FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.y;
            }
        }

        /// <summary>
        /// 转换 TimeFormatTypeDto 到 TimeFormatType。
        /// </summary>
        /// <param name="timeFormatTypeDto">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// TimeFormatType类型。
        /// </returns>
        public static TimeFormatType TimeFormatTypeFromDto(
            this FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto timeFormatTypeDto)
        {
            // This is the inverse of TimeFormatTypeToDto. It lists the same twelve members, so
            // each of them round-trips unchanged.
            switch (timeFormatTypeDto)
            {
                case FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.y:
                    return TimeFormatType.y;
                case FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.MM:
                    return TimeFormatType.MM;
                case FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.dd:
                    return TimeFormatType.dd;
                case FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.hh:
                    return TimeFormatType.hh;
                case FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.mm:
                    return TimeFormatType.mm;
                case FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.ss:
                    return TimeFormatType.ss;
                case FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.ttt:
                    return TimeFormatType.ttt;
                case FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.unixlongmutc:
                    return TimeFormatType.unixlongmutc;
                case FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.unixlongsutc:
                    return TimeFormatType.unixlongsutc;
                case FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.unixstringmutc:
                    return TimeFormatType.unixstringmutc;
                case FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.unixstringsutc:
                    return TimeFormatType.unixstringsutc;
                case FenviDor.IotMqtt.TypeDto.TimeFormatTypeDto.unixfloatmutc:
                    return TimeFormatType.unixfloatmutc;
                // A DTO time format with no case is read as y, the same fallback used when
                // writing.
                default:
                    return TimeFormatType.y;
            }
        }


        /// <summary>
        /// 转换 TimeZoneType 到 TimeZoneTypeDto。
        /// </summary>
        /// <param name="timeZoneType">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// TimeZoneTypeDto类型。
        /// </returns>
        public static FenviDor.IotMqtt.TypeDto.TimeZoneTypeDto TimeZoneTypeToDto(this TimeZoneType timeZoneType)
        {
            // UTC and Shanghai are the only listed zones. They are matched by member name, and no
            // offset or conversion is applied here.
            switch (timeZoneType)
            {
                case TimeZoneType.UTC:
                    return FenviDor.IotMqtt.TypeDto.TimeZoneTypeDto.UTC;
                case TimeZoneType.Shanghai:
                    return FenviDor.IotMqtt.TypeDto.TimeZoneTypeDto.Shanghai;
                // Any other zone value, for example (TimeZoneType)8, is sent as UTC.
                default:
                    return FenviDor.IotMqtt.TypeDto.TimeZoneTypeDto.UTC;
            }
        }

        /// <summary>
        /// 转换 TimeZoneTypeDto 到 TimeZoneType。
        /// </summary>
        /// <param name="timeZoneTypeDto">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// TimeZoneType类型。
        /// </returns>
        public static TimeZoneType TimeZoneTypeFromDto(
            this FenviDor.IotMqtt.TypeDto.TimeZoneTypeDto timeZoneTypeDto)
        {
            // This is the inverse of TimeZoneTypeToDto. UTC and Shanghai round-trip unchanged.
            switch (timeZoneTypeDto)
            {
                case FenviDor.IotMqtt.TypeDto.TimeZoneTypeDto.UTC:
                    return TimeZoneType.UTC;
                case FenviDor.IotMqtt.TypeDto.TimeZoneTypeDto.Shanghai:
                    return TimeZoneType.Shanghai;
                // A DTO zone with no case is read as UTC, matching the forward fallback.
                default:
                    return TimeZoneType.UTC;
            }
        }
        /// <summary>
        /// 转换 FunctionType 到 FunctionTypeDto。
        /// </summary>
        /// <param name="functionType">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// FunctionTypeDto类型。
        /// </returns>
        public static FenviDor.IotMqtt.TypeDto.FunctionTypeDto FunctionTypeToDto(this FunctionType functionType)
        {
            // Four function members are mapped by name: Publishmonitorin, WriteMonitorin,
            // MonitorPoint and InternalVariable.
            switch (functionType)
            {
                case FunctionType.Publishmonitorin:
                    return FenviDor.IotMqtt.TypeDto.FunctionTypeDto.Publishmonitorin;
                case FunctionType.WriteMonitorin:
                    return FenviDor.IotMqtt.TypeDto.FunctionTypeDto.WriteMonitorin;
                case FunctionType.MonitorPoint:
                    return FenviDor.IotMqtt.TypeDto.FunctionTypeDto.MonitorPoint;
                case FunctionType.InternalVariable:
                    return FenviDor.IotMqtt.TypeDto.FunctionTypeDto.InternalVariable;
                // Any value outside the four listed members is sent as Publishmonitorin.
                default:
                    return FenviDor.IotMqtt.TypeDto.FunctionTypeDto.Publishmonitorin;
            }
        }

        /// <summary>
        /// 转换 FunctionTypeDto 到 FunctionType。
        /// </summary>
        /// <param name="functionTypeDto">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// FunctionType类型。
        /// </returns>
        public static FunctionType FunctionTypeFromDto(
            this FenviDor.IotMqtt.TypeDto.FunctionTypeDto functionTypeDto)
        {
            // This is the inverse of FunctionTypeToDto. The same four members are listed, so each
            // of them round-trips unchanged.
            switch (functionTypeDto)
            {
                case FenviDor.IotMqtt.TypeDto.FunctionTypeDto.Publishmonitorin:
                    return FunctionType.Publishmonitorin;
                case FenviDor.IotMqtt.TypeDto.FunctionTypeDto.WriteMonitorin:
                    return FunctionType.WriteMonitorin;
                case FenviDor.IotMqtt.TypeDto.FunctionTypeDto.MonitorPoint:
                    return FunctionType.MonitorPoint;
                case FenviDor.IotMqtt.TypeDto.FunctionTypeDto.InternalVariable:
                    return FunctionType.InternalVariable;
                // A DTO function value with no case is read as Publishmonitorin, the same fallback
                // as the forward direction.
                default:
                    return FunctionType.Publishmonitorin;
            }
        }

        /// <summary>
        /// 转换 AttributeDataType 到 AttributeDataTypeDto。
        /// </summary>
        /// <param name="attributeDataType">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// AttributeDataTypeDto类型。
        /// </returns>
        public static AttributeDataTypeDto AttributeDataTypeToDto(this AttributeDataType attributeDataType)
        {
            // This is the largest mapping, with forty-two attribute data types, each returned as
            // the DTO member of the same name. AttributeDataType and AttributeDataTypeDto here
            // resolve through the using aliases at the top of the file, which pin each name to one
            // namespace.
            switch (attributeDataType)
            {
                case AttributeDataType.Int:
                    return AttributeDataTypeDto.Int;
                case AttributeDataType.Long:
                    return AttributeDataTypeDto.Long;
                case AttributeDataType.Uint:
                    return AttributeDataTypeDto.Uint;
                case AttributeDataType.Float:
                    return AttributeDataTypeDto.Float;
                case AttributeDataType.Double:
                    return AttributeDataTypeDto.Double;
                case AttributeDataType.String:
                    return AttributeDataTypeDto.String;
                case AttributeDataType.Boolean:
                    return AttributeDataTypeDto.Boolean;
                case AttributeDataType.Array:
                    return AttributeDataTypeDto.Array;
                case AttributeDataType.Object:
                    return AttributeDataTypeDto.Object;
                case AttributeDataType.Bcd_code:
                    return AttributeDataTypeDto.Bcd_code;
                case AttributeDataType.Hex_code :
                    return AttributeDataTypeDto.Hex_code;
                case AttributeDataType.Bin_code:
                    return AttributeDataTypeDto.Bin_code;
                case AttributeDataType.YC:
                    return AttributeDataTypeDto.YC;
                case AttributeDataType.YX:
                    return AttributeDataTypeDto.YX;
                case AttributeDataType.LeiJiLiang:
                    return AttributeDataTypeDto.LeiJiLiang;
                case AttributeDataType.Comb:
                    return AttributeDataTypeDto.Comb;
                case AttributeDataType.Byte:
                    return AttributeDataTypeDto.Byte;
                case AttributeDataType.WORD:
                    return AttributeDataTypeDto.WORD;
                case AttributeDataType.Time:
                    return AttributeDataTypeDto.Time;
                case AttributeDataType.UInt16:
                    return AttributeDataTypeDto.UInt16;
                case AttributeDataType.UInt64:
                    return AttributeDataTypeDto.UInt64;
                case AttributeDataType.REAL:
                    return AttributeDataTypeDto.REAL;
                case AttributeDataType.DINT:
                    return AttributeDataTypeDto.DINT;
                case AttributeDataType.BOOL_ARRAY:
                    return AttributeDataTypeDto.BOOL_ARRAY;
                case AttributeDataType.INT_ARRAY:
                    return AttributeDataTypeDto.INT_ARRAY;
                case AttributeDataType.DINT_ARRAY:
                    return AttributeDataTypeDto.DINT_ARRAY;
                case AttributeDataType.SINT_ARRAY:
                    return AttributeDataTypeDto.SINT_ARRAY;
                case AttributeDataType.Int16:
                    return AttributeDataTypeDto.Int16;
                case AttributeDataType.Char:
                    return AttributeDataTypeDto.Char;
                case AttributeDataType.BinData:
                    return AttributeDataTypeDto.BinData;
                // Members with non-ASCII names are matched like any other. Renaming or removing
                // one in either enum stops this case and its twin in AttributeDataTypeFromDto from
                // compiling.
                case AttributeDataType.自定义数组:
                    return AttributeDataTypeDto.自定义数组;
                case AttributeDataType.字符数组:
                    return AttributeDataTypeDto.字符数组;
                case AttributeDataType.二进制数组:
                    return AttributeDataTypeDto.二进制数组;
                case AttributeDataType.Condition:
                    return AttributeDataTypeDto.Condition;
                case AttributeDataType.GuidTypeID:
                    return AttributeDataTypeDto.GuidTypeID;
                case AttributeDataType.TimeSpanTypeID:
                    return AttributeDataTypeDto.TimeSpanTypeID;
                case AttributeDataType.NumericTypeID:
                    return AttributeDataTypeDto.NumericTypeID;
                case AttributeDataType.CollectionTypeID:
                    return AttributeDataTypeDto.CollectionTypeID;
                case AttributeDataType.DictionaryTypeID:
                    return AttributeDataTypeDto.DictionaryTypeID;
                case AttributeDataType.StructureTypeID:
                    return AttributeDataTypeDto.StructureTypeID;
                case AttributeDataType.Decimal:
                    return AttributeDataTypeDto.Decimal;
                case AttributeDataType.DateTime:
                    return AttributeDataTypeDto.DateTime;
                // Any value not among the forty-two cases falls back to Int. For example,
                // (AttributeDataType)1000 is sent as AttributeDataTypeDto.Int, so its real type is
                // lost.
                default:
                    return AttributeDataTypeDto.Int;
            }
        }

        /// <summary>
        /// 转换 AttributeDataTypeDto 到 AttributeDataType。
        /// </summary>
        /// <param name="attributeDataTypeDto">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// AttributeDataType类型。
        /// </returns>
        public static AttributeDataType AttributeDataTypeFromDto(
            this AttributeDataTypeDto attributeDataTypeDto)
        {
            // This is the inverse of AttributeDataTypeToDto, with the same forty-two members in
            // the same order, so each of them round-trips unchanged. Adding a data type means
            // adding a case to both switches; otherwise it is stored and read back as Int.
            switch (attributeDataTypeDto)
            {
                case AttributeDataTypeDto.Int:
                    return AttributeDataType.Int;
                case AttributeDataTypeDto.Long:
                    return AttributeDataType.Long;
                case AttributeDataTypeDto.Uint:
                    return AttributeDataType.Uint;
                case AttributeDataTypeDto.Float:
                    return AttributeDataType.Float;
                case AttributeDataTypeDto.Double:
                    return AttributeDataType.Double;
                case AttributeDataTypeDto.String:
                    return AttributeDataType.String;
                case AttributeDataTypeDto.Boolean:
                    return AttributeDataType.Boolean;
                case AttributeDataTypeDto.Array:
                    return AttributeDataType.Array;
                case AttributeDataTypeDto.Object:
                    return AttributeDataType.Object;
                case AttributeDataTypeDto.Bcd_code:
                    return AttributeDataType.Bcd_code;
                case AttributeDataTypeDto.Hex_code:
                    return AttributeDataType.Hex_code;
                case AttributeDataTypeDto.Bin_code:
                    return AttributeDataType.Bin_code;
                case AttributeDataTypeDto.YC:
                    return AttributeDataType.YC;
                case AttributeDataTypeDto.YX:
                    return AttributeDataType.YX;
                case AttributeDataTypeDto.LeiJiLiang:
                    return AttributeDataType.LeiJiLiang;
                case AttributeDataTypeDto.Comb:
                    return AttributeDataType.Comb;
                case AttributeDataTypeDto.Byte:
                    return AttributeDataType.Byte;
                case AttributeDataTypeDto.WORD:
                    return AttributeDataType.WORD;
                case AttributeDataTypeDto.Time:
                    return AttributeDataType.Time;
                case AttributeDataTypeDto.UInt16:
                    return AttributeDataType.UInt16;
                case AttributeDataTypeDto.UInt64:
                    return AttributeDataType.UInt64;
                case AttributeDataTypeDto.REAL:
                    return AttributeDataType.REAL;
                case AttributeDataTypeDto.DINT:
                    return AttributeDataType.DINT;
                case AttributeDataTypeDto.BOOL_ARRAY:
                    return AttributeDataType.BOOL_ARRAY;
                case AttributeDataTypeDto.INT_ARRAY:
                    return AttributeDataType.INT_ARRAY;
                case AttributeDataTypeDto.DINT_ARRAY:
                    return AttributeDataType.DINT_ARRAY;
                case AttributeDataTypeDto.SINT_ARRAY:
                    return AttributeDataType.SINT_ARRAY;
                case AttributeDataTypeDto.Int16:
                    return AttributeDataType.Int16;
                case AttributeDataTypeDto.Char:
                    return AttributeDataType.Char;
                case AttributeDataTypeDto.BinData:
                    return AttributeDataType.BinData;
                // These three cases pair the non-ASCII members by name, as in the forward switch.
                // The names must match the DTO enum exactly.
                case AttributeDataTypeDto.自定义数组:
                    return AttributeDataType.自定义数组;
                case AttributeDataTypeDto.字符数组:
                    return AttributeDataType.字符数组;
                case AttributeDataTypeDto.二进制数组:
                    return AttributeDataType.二进制数组;
                case AttributeDataTypeDto.Condition:
                    return AttributeDataType.Condition;
                case AttributeDataTypeDto.GuidTypeID:
                    return AttributeDataType.GuidTypeID;
                case AttributeDataTypeDto.TimeSpanTypeID:
                    return AttributeDataType.TimeSpanTypeID;
                case AttributeDataTypeDto.NumericTypeID:
                    return AttributeDataType.NumericTypeID;
                case AttributeDataTypeDto.CollectionTypeID:
                    return AttributeDataType.CollectionTypeID;
                case AttributeDataTypeDto.DictionaryTypeID:
                    return AttributeDataType.DictionaryTypeID;
                case AttributeDataTypeDto.StructureTypeID:
                    return AttributeDataType.StructureTypeID;
                case AttributeDataTypeDto.Decimal:
                    return AttributeDataType.Decimal;
                case AttributeDataTypeDto.DateTime:
                    return AttributeDataType.DateTime;
                // A DTO data type with no case is read as Int, the same fallback used when
                // writing.
                default:
                    return AttributeDataType.Int;
            }
        }

        /// <summary>
        /// 转换 MonitorInternalType 到 MonitorInternalTypeDto。
        /// </summary>
        /// <param name="monitorInternalType">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// MonitorInternalTypeDto类型。
        /// </returns>
        public static FenviDor.IotMqtt.TypeDto.MonitorInternalTypeDto MonitorInternalTypeToDto(this MonitorInternalType monitorInternalType)
        {
            // Monitor, Internal and TextMonitor map to the same-named DTO members. Monitor also
            // serves as the fallback.
            switch (monitorInternalType)
            {
                case MonitorInternalType.Monitor:
                    return FenviDor.IotMqtt.TypeDto.MonitorInternalTypeDto.Monitor;
                case MonitorInternalType.Internal:
                    return FenviDor.IotMqtt.TypeDto.MonitorInternalTypeDto.Internal;
                case MonitorInternalType.TextMonitor:
                    return FenviDor.IotMqtt.TypeDto.MonitorInternalTypeDto.TextMonitor;
                // Any other value, such as (MonitorInternalType)6, is sent as Monitor.
                default:
                    return FenviDor.IotMqtt.TypeDto.MonitorInternalTypeDto.Monitor;
            }
        }

        /// <summary>
        /// 转换 MonitorInternalTypeDto 到 MonitorInternalType。
        /// </summary>
        /// <param name="monitorInternalTypeDto">
        /// 需要转换的对象。
        /// </param>
        /// <returns>
        /// MonitorInternalType类型。
        /// </returns>
        public static MonitorInternalType MonitorInternalTypeFromDto(
            this FenviDor.IotMqtt.TypeDto.MonitorInternalTypeDto monitorInternalTypeDto)
        {
            // This is the inverse of MonitorInternalTypeToDto. Monitor, Internal and TextMonitor
            // each round-trip unchanged.
            switch (monitorInternalTypeDto)
            {
                case FenviDor.IotMqtt.TypeDto.MonitorInternalTypeDto.Monitor:
                    return MonitorInternalType.Monitor;
                case FenviDor.IotMqtt.TypeDto.MonitorInternalTypeDto.Internal:
                    return MonitorInternalType.Internal;
                case FenviDor.IotMqtt.TypeDto.MonitorInternalTypeDto.TextMonitor:
                    return MonitorInternalType.TextMonitor;
                // A DTO value with no case is read as Monitor, matching the forward direction.
                default:
                    return MonitorInternalType.Monitor;
            }
        }
    }
}
