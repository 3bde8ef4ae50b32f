/*
 * Moves IoT MQTT connection settings from DTO objects into builder objects, and wraps common
 * string, path, file and collection calls in static pass-through helpers. Most helpers take their
 * arguments as object and cast inside the body, so a value of the wrong runtime type fails with
 * InvalidCastException at run time, not at compile time. Getters mostly read from
 * ConnectionConfigNormalDto, DataConfigureNormalDto and TimeFormatInfo. Setters write into
 * Server_config, Client_d_reg, CompressInfo, Timestamp_format, Items_configItem,
 * MonitorPointBuilderInfo and IotMqttConfiguration, and IotMqttConfiguration itself receives a
 * Server_config and a Timestamp_format. The class keeps no state of its own, and every method
 * carries NoInlining, so the JIT keeps each one as a separate call.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace Accessors
{
    internal partial class PropertyAccessors
    {
        /// <summary>
        /// Stores the publish interval unchanged on a Server_config; there is no range check, so
        /// zero or negative values pass straight through.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetPubInterval(object a, int value)
        {((FenviDor.Build.IotMqttBuilder.Server_config)a).pub_interval = value;

        }
        /// <summary>
        /// Returns Item_id of a MonitorPointBuilderInfo as object; SetMonitorItemId writes the same
        /// member, so a value stored there comes back here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetItemId(object a)
        {return ((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).Item_id;

        }
        /// <summary>
        /// Reads VariableType from a ConnectionConfigNormalDto and returns it as its enum type,
        /// with no boxing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Components.Common.VariableTypeDto GetVariableType(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).VariableType;
        }
        /// <summary>
        /// Writes client_id_type as a raw int; this method does not check which numbers are
        /// meaningful.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetClientIdType(object a, int value)
        {((FenviDor.Build.IotMqttBuilder.Server_config)a).client_id_type = value;

        }
        /// <summary>
        /// Attaches a Client_d_reg to Server_config.client_id_reg; SetRegType, SetAddr and
        /// SetRegCount fill that register object, and GetClientIdReg reads it back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetClientIdReg(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.Server_config)a).client_id_reg = (FenviDor.Build.IotMqttBuilder.Client_d_reg)b;

        }
        /// <summary>
        /// Returns VariableTypeAddress of the connection DTO as object, so the caller must cast it
        /// to its real type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetVariableTypeAddress(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).VariableTypeAddress;
        }
        /// <summary>
        /// Counterpart of SetClientIdReg; returns the stored client_id_reg as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetClientIdReg(object a)
        {return ((FenviDor.Build.IotMqttBuilder.Server_config)a).client_id_reg;
        }
        /// <summary>
        /// Reads RegName from an AddressInfo, not from AddressInfoDto, which GetDeviceId uses;
        /// passing the wrong one of the two throws InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRegName(object a)
        {return ((FenviDor.Models.HMI.AddressInfo)a).RegName;
        }
        /// <summary>
        /// Casts b to string, so a null b is stored as null, while any non-string object throws
        /// InvalidCastException before anything is written.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetRegType(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.Client_d_reg)a).reg_type = (string)b;

        }
        /// <summary>
        /// addr is unsigned because the parameter is uint, so the caller must convert any signed
        /// value before it reaches this method.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAddr(object a, uint value)
        {((FenviDor.Build.IotMqttBuilder.Client_d_reg)a).addr = value;

        }
        /// <summary>
        /// Returns MaxStringLength from the connection DTO as a plain int.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetMaxStringLength(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).MaxStringLength;
        }
        /// <summary>
        /// Writes the count into the member nRegs; like the other setters, it does not validate the
        /// value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetRegCount(object a, int value)
        {((FenviDor.Build.IotMqttBuilder.Client_d_reg)a).nRegs = value;

        }
        /// <summary>
        /// Returns the connection DTO's IsAuthentication flag as a bool, the same type
        /// SetWithAuthen takes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetAuthenticationFlag(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).IsAuthentication;
        }
        /// <summary>
        /// Sets with_authen only; SetUsername and SetPassword store the credentials in separate
        /// calls, and nothing here links them to this flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetWithAuthen(object a, bool value)
        {((FenviDor.Build.IotMqttBuilder.Server_config)a).with_authen = value;

        }
        /// <summary>
        /// Returns UserName as object; SetUsername casts it back to string on the Server_config
        /// side.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetUserName(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).UserName;
        }
        /// <summary>
        /// A null b stores null, and a non-string b throws InvalidCastException before the field
        /// changes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetUsername(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.Server_config)a).username = (string)b;

        }
        /// <summary>
        /// Returns the DTO's Password as object, unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPassword(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).Password;
        }
        /// <summary>
        /// Stores the password text as given in Server_config.password.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetPassword(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.Server_config)a).password = (string)b;

        }
        /// <summary>
        /// Returns ConnectMethodDto as its enum type; SetConnectionType takes a string, so the
        /// caller must convert between the two.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.IotMqtt.TypeDto.ConnectTypeDto GetConnectMethod(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).ConnectMethodDto;
        }
        /// <summary>
        /// Writes connection_type as a string; this method does no mapping from the enum that
        /// GetConnectMethod reads.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetConnectionType(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.Server_config)a).connection_type = (string)b;

        }
        /// <summary>
        /// Stores client_crt; like SetCaCrt and SetClientKey, it casts b to string, so null is kept
        /// and other types throw.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetClientCrt(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.Server_config)a).client_crt = (string)b;

        }
        /// <summary>
        /// Stores the ca_crt text on Server_config.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCaCrt(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.Server_config)a).ca_crt = (string)b;

        }
        /// <summary>
        /// Stores the client_key text on Server_config.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetClientKey(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.Server_config)a).client_key = (string)b;

        }
        /// <summary>
        /// Returns the DTO's Id Guid by value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid GetId(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).Id;
        }
        /// <summary>
        /// Path.Combine joins three parts with the platform separator; for example, "lib", "certs",
        /// "ca.crt" gives lib\certs\ca.crt on Windows. If b or c is rooted, the parts before it are
        /// dropped, and a null part throws ArgumentNullException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CombinePaths(object a, object b, object c)
        {return System.IO.Path.Combine((string)a, (string)b, (string)c);
        }
        /// <summary>
        /// Returns CASecure as a Guid, which IsGuidDifferent can compare against another Guid.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid GetCaSecure(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).CASecure;
        }
        /// <summary>
        /// Guid inequality compares all 128 bits, so two Guids count as different unless every byte
        /// matches; Guid.Empty equals only itself.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsGuidDifferent(Guid a, Guid b)
        {return a != b;
        }
        /// <summary>
        /// Directory.GetFiles returns the full paths of files directly inside the directory, not in
        /// its subfolders, in no guaranteed order; a missing directory throws
        /// DirectoryNotFoundException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ListFiles(object a)
        {return System.IO.Directory.GetFiles((string)a);
        }
        /// <summary>
        /// Path.GetExtension keeps the leading dot: "ca.crt" gives ".crt", a name without a dot
        /// gives an empty string, and null gives null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFileExtension(object a)
        {return System.IO.Path.GetExtension((string)a);
        }
        /// <summary>
        /// Returns ClientSecure from the connection DTO as a Guid.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid GetClientSecure(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).ClientSecure;
        }
        /// <summary>
        /// Returns Secretkey from the connection DTO as a Guid.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid GetSecretKey(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).Secretkey;
        }
        /// <summary>
        /// Returns IsEnableOfflineCache, a bool of the same type SetOfflineCaching accepts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetOfflineCacheEnabled(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).IsEnableOfflineCache;
        }
        /// <summary>
        /// Sets the offline_caching flag on Server_config.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetOfflineCaching(object a, bool value)
        {((FenviDor.Build.IotMqttBuilder.Server_config)a).offline_caching = value;

        }
        /// <summary>
        /// Returns MqttStorageDto as its enum type; SetStore takes a string, so the conversion
        /// happens in the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.IotMqtt.TypeDto.MqttStorageTypeDto GetMqttStorage(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).MqttStorageDto;
        }
        /// <summary>
        /// Stores the store setting on Server_config as a string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetStore(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.Server_config)a).store = (string)b;

        }
        /// <summary>
        /// Returns ReportingInterval as object, so a value type comes back boxed and must be
        /// unboxed to its exact type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetReportingInterval(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).ReportingInterval;
        }
        /// <summary>
        /// Returns SamplingInterval as object, boxed in the same way as in GetReportingInterval.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSamplingInterval(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).SamplingInterval;
        }
        /// <summary>
        /// Attaches a CompressInfo to Server_config; SetCompress and SetCompressType set its flag
        /// and type, and GetCompressInfo reads it back.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCompressInfo(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.Server_config)a).compress_info = (FenviDor.Build.IotMqttBuilder.CompressInfo)b;

        }
        /// <summary>
        /// Returns compress_info from a Server_config as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCompressInfo(object a)
        {return ((FenviDor.Build.IotMqttBuilder.Server_config)a).compress_info;
        }
        /// <summary>
        /// Returns the DTO's IsEnableCompress flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetCompressEnabled(object a)
        {return ((FenviDor.IotMqtt.ConnectionConfigDto.ConnectionConfigNormalDto)a).IsEnableCompress;
        }
        /// <summary>
        /// Sets the compress flag inside a CompressInfo, not on Server_config directly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCompress(object a, bool value)
        {((FenviDor.Build.IotMqttBuilder.CompressInfo)a).compress = value;

        }
        /// <summary>
        /// Reads back the flag that SetCompress wrote.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetCompress(object a)
        {return ((FenviDor.Build.IotMqttBuilder.CompressInfo)a).compress;
        }
        /// <summary>
        /// Stores the compression type string in CompressInfo.type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCompressType(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.CompressInfo)a).type = (string)b;

        }
        /// <summary>
        /// Places a filled Server_config into the top-level IotMqttConfiguration;
        /// SetTimestampFormat fills that object's other section.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetServerConfig(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.IotMqttConfiguration)a).server_config = (FenviDor.Build.IotMqttBuilder.Server_config)b;

        }
        /// <summary>
        /// Reads TimeFormat from the component-side TimeFormatInfo, not from TimeFormatInfoDto,
        /// which is the type GetListCount counts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTimeFormat(object a)
        {return ((FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo)a).TimeFormat;
        }
        /// <summary>
        /// Writes time_format into a Timestamp_format.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTimeFormat(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.Timestamp_format)a).time_format = (string)b;

        }
        /// <summary>
        /// Returns TimeZone as the TimeZoneType enum; SetTimeZone stores a string, so the caller
        /// must convert.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Components.Parts.IOT.MQTT.Common.TimeZoneType GetTimeZone(object a)
        {return ((FenviDor.Components.Parts.IOT.MQTT.ConnectionConfig.TimeFormatInfo)a).TimeZone;
        }
        /// <summary>
        /// Stores time_zone in a Timestamp_format as a string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTimeZone(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.Timestamp_format)a).time_zone = (string)b;

        }
        /// <summary>
        /// Counts a List of TimeFormatInfoDto: an empty list gives zero, and a null list throws
        /// NullReferenceException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetListCount(object a)
        {return ((System.Collections.Generic.List<FenviDor.IotMqtt.ConnectionConfigDto.TimeFormatInfoDto>)a).Count;
        }
        /// <summary>
        /// Places a Timestamp_format into IotMqttConfiguration.timestamp_format.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTimestampFormat(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.IotMqttConfiguration)a).timestamp_format = (FenviDor.Build.IotMqttBuilder.Timestamp_format)b;

        }
        /// <summary>
        /// Forwards an int to IotMqttDAL.GetBinationType and returns its result as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FetchBinationType(int a)
        {return FenviDor.DAL.IotMqttDAL.GetBinationType(a);
        }
        /// <summary>
        /// Sets Items_configItem.id to the given int.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetConfigItemId(object a, int value)
        {((FenviDor.Build.IotMqttBuilder.Items_configItem)a).id = value;

        }
        /// <summary>
        /// Sets Items_configItem.format to the given string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetItemFormat(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.Items_configItem)a).format = (string)b;

        }
        /// <summary>
        /// Casts both arguments to string and passes them, in that order, to
        /// IotMqttDAL.GetDataConfiguration.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FetchDataConfiguration(object a, object b)
        {return FenviDor.DAL.IotMqttDAL.GetDataConfiguration((string)a, (string)b);
        }
        /// <summary>
        /// Returns FunctionDto from a DataConfigureNormalDto as its enum type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.IotMqtt.TypeDto.FunctionTypeDto GetFunctionType(object a)
        {return ((FenviDor.IotMqtt.DataConfigDto.DataConfigureNormalDto)a).FunctionDto;
        }
        /// <summary>
        /// Forwards a data configuration id to IotMqttDAL.GetPublishByDataConfigId;
        /// FetchSubscribeByDataConfigId does the matching subscribe lookup.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FetchPublishByDataConfigId(int a)
        {return FenviDor.DAL.IotMqttDAL.GetPublishByDataConfigId(a);
        }
        /// <summary>
        /// string.Contains is ordinal and case-sensitive; an empty b returns true, and a null b
        /// throws ArgumentNullException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ContainsText(object a, object b)
        {return ((string)a).Contains((string)b);
        }
        /// <summary>
        /// StringBuilder.Replace replaces every occurrence in place and returns the same builder.
        /// For example, replacing "{id}" with "7" in "a{id}b{id}" gives "a7b7". An empty b throws
        /// ArgumentException, and a null c removes the matches.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReplaceInBuilder(object a, object b, object c)
        {return ((System.Text.StringBuilder)a).Replace((string)b, (string)c);
        }
        /// <summary>
        /// Trim returns a new string without leading or trailing white space, so "  x " becomes "x"
        /// and the input string stays unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object TrimText(object a)
        {return ((string)a).Trim();
        }
        /// <summary>
        /// Returns DeviceId from an AddressInfoDto as a Guid.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid GetDeviceId(object a)
        {return ((FenviDor.Models.HMI.AddressInfoDto)a).DeviceId;
        }
        /// <summary>
        /// string.Concat over an array treats null elements as empty, so {"a", null, "b"} gives
        /// "ab"; a null array throws ArgumentNullException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a)
        {return string.Concat((string[])a);
        }
        /// <summary>
        /// TrimEnd removes any trailing characters found in b, so "a,b,," with { ',' } gives "a,b";
        /// a null or empty array trims white space instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object TrimEndChars(object a, object b)
        {return ((string)a).TrimEnd((char[])b);
        }
        /// <summary>
        /// Forwards a data configuration id to IotMqttDAL.GetSubscribeByDataConfigId and returns
        /// the result as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FetchSubscribeByDataConfigId(int a)
        {return FenviDor.DAL.IotMqttDAL.GetSubscribeByDataConfigId(a);
        }
        /// <summary>
        /// Returns PushStrategy from a DataConfigureNormalDto as a bool.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetPushStrategy(object a)
        {return ((FenviDor.IotMqtt.DataConfigDto.DataConfigureNormalDto)a).PushStrategy;
        }
        /// <summary>
        /// Returns PushMethodDto as the PushCycleTypeDto enum.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.IotMqtt.TypeDto.PushCycleTypeDto GetPushCycleType(object a)
        {return ((FenviDor.IotMqtt.DataConfigDto.DataConfigureNormalDto)a).PushMethodDto;
        }
        /// <summary>
        /// Returns TimiUnitDto as its enum type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.IotMqtt.TypeDto.TimiUnitTypeDto GetTimeUnitType(object a)
        {return ((FenviDor.IotMqtt.DataConfigDto.DataConfigureNormalDto)a).TimiUnitDto;
        }
        /// <summary>
        /// Returns PushCycleTime as object, boxed if it is a value type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPushCycleTime(object a)
        {return ((FenviDor.IotMqtt.DataConfigDto.DataConfigureNormalDto)a).PushCycleTime;
        }
        /// <summary>
        /// Joins three strings and treats null as empty, so "a", null, "c" gives "ac".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatThreeStrings(object a, object b, object c)
        {return string.Concat((string)a, (string)b, (string)c);
        }
        /// <summary>
        /// Returns ConfigDesc from a DataConfigureNormalDto as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetConfigDescription(object a)
        {return ((FenviDor.IotMqtt.DataConfigDto.DataConfigureNormalDto)a).ConfigDesc;
        }
        /// <summary>
        /// Append adds b to the builder and returns that same builder, so calls can be chained; a
        /// null b appends nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object AppendText(object a, object b)
        {return ((System.Text.StringBuilder)a).Append((string)b);
        }
        /// <summary>
        /// Passes an int token to RuntimeTokens.TypeHandleResolver.zM64e2OP6Hf39 and returns the
        /// resulting handle, which GetTypeFromHandle accepts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static RuntimeTypeHandle GetTypeHandleFromToken(int token)
        {return RuntimeTokens.TypeHandleResolver.zM64e2OP6Hf39(token);
        }
        /// <summary>
        /// Type.GetTypeFromHandle returns the Type for a handle, or null for a default handle.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Type GetTypeFromHandle(RuntimeTypeHandle a)
        {return Type.GetTypeFromHandle(a);
        }
        /// <summary>
        /// Builds a CSharpArgumentInfo for the C# runtime binder from the flags and an argument
        /// name; the name may be null for an unnamed argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateArgumentInfo(Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags a, object b)
        {return Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo.Create(a, (string)b);
        }
        /// <summary>
        /// Returns the result of sMilluwdY0 as object and adds no work of its own.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeHelper()
        {return sMilluwdY0();
        }
        /// <summary>
        /// string.Equals here is ordinal and case-sensitive; a null b gives false, and a null a
        /// throws NullReferenceException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool EqualsText(object a, object b)
        {return ((string)a).Equals((string)b);
        }
        /// <summary>
        /// Returns PathManager.LibDirectory as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLibDirectory()
        {return FenviDor.PathManager.LibDirectory;
        }
        /// <summary>
        /// Path.Combine over an array joins all the parts and restarts at any rooted part; a null
        /// array or a null element throws ArgumentNullException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CombineAllPaths(object a)
        {return System.IO.Path.Combine((string[])a);
        }
        /// <summary>
        /// Path.GetFileName returns the part after the last directory separator, so
        /// lib\certs\ca.crt gives ca.crt, and a path ending in a separator gives an empty string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFileNameOnly(object a)
        {return System.IO.Path.GetFileName((string)a);
        }
        /// <summary>
        /// File.Copy copies a to b; when c is false an existing target throws IOException, and when
        /// c is true the target is overwritten.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CopyFile(object a, object b, bool c)
        {System.IO.File.Copy((string)a, (string)b, c);
        }
        /// <summary>
        /// Returns the constant true on every call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReturnTrue()
        {return true;
        }
        /// <summary>
        /// Returns the constant false on every call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool ReturnFalse()
        {return false;
        }
        /// <summary>
        /// Returns FsProjectService.GetCurrentHMIInfo() as object; GetHmiConfig and
        /// GetHmiProjectConfig then read HMIConfig from an HMIProjectInfo.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentHmiInfo()
        {return FenviDor.Project.FsProjectService.GetCurrentHMIInfo();
        }
        /// <summary>
        /// Returns HMIConfig of an HMIProjectInfo; GetHmiProjectConfig reads the same property, so
        /// both give the same result for the same object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHmiConfig(object a)
        {return ((FenviDor.HMIWizard.HMIProjectInfo)a).HMIConfig;
        }
        /// <summary>
        /// Counts a Collection of SubCPU; each item in it can be passed to GetSubCpuRuntime.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetSubCpuCount(object a)
        {return ((System.Collections.ObjectModel.Collection<FenviDor.Models.HMI.SubCPU>)a).Count;
        }
        /// <summary>
        /// Returns the Runtime of one SubCPU as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSubCpuRuntime(object a)
        {return ((FenviDor.Models.HMI.SubCPU)a).Runtime;
        }
        /// <summary>
        /// Reads the same property as GetHmiConfig; the result can go to GetHmiConfigRuntime, which
        /// casts it to HMIConfig.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHmiProjectConfig(object a)
        {return ((FenviDor.HMIWizard.HMIProjectInfo)a).HMIConfig;
        }
        /// <summary>
        /// Returns the Runtime of an HMIConfig as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetHmiConfigRuntime(object a)
        {return ((FenviDor.HMIWizard.Configurations.HMIConfig)a).Runtime;
        }
        /// <summary>
        /// Enum.GetValues returns the constants of an enum type sorted by their unsigned binary
        /// value, and throws ArgumentException when a is not an enum type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetEnumValues(System.Type a)
        {return System.Enum.GetValues(a);
        }
        /// <summary>
        /// The enumerator starts before the first element, so MoveNext must be called before
        /// Current; it can walk the array that GetEnumValues returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetArrayEnumerator(object a)
        {return ((System.Array)a).GetEnumerator();
        }
        /// <summary>
        /// Returns the result of IotMqttDAL.GetMonitorPointAllUse() as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FetchAllMonitorPoints()
        {return FenviDor.DAL.IotMqttDAL.GetMonitorPointAllUse();
        }
        /// <summary>
        /// Joins two strings and counts null as empty, so "a" and null give "a".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatTwoStrings(object a, object b)
        {return string.Concat((string)a, (string)b);
        }
        /// <summary>
        /// Guid.NewGuid creates a new random Guid on each call; SetId can store it on a
        /// MonitorPointBuilderInfo.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Guid CreateNewGuid()
        {return System.Guid.NewGuid();
        }
        /// <summary>
        /// Stores the given Guid in MonitorPointBuilderInfo.Id.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetId(object a, Guid value)
        {((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).Id = value;

        }
        /// <summary>
        /// Writes Item_id as a string; GetItemId returns the same member as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMonitorItemId(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).Item_id = (string)b;

        }
        /// <summary>
        /// Sets TagId on a MonitorPointBuilderInfo to the given int.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetTagId(object a, int value)
        {((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).TagId = value;

        }
        /// <summary>
        /// Sets MonitorInternalTagType to the given AddressMonitorInternalType value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMonitorInternalTagType(object a, FenviDor.Models.HMI.AddressMonitorInternalType value)
        {((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).MonitorInternalTagType = value;

        }
        /// <summary>
        /// Stores the name in MonitorPointBuilderInfo.Name; a null b is kept as null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetMonitorName2(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).Name = (string)b;

        }
        /// <summary>
        /// Sets AddressType on a MonitorPointBuilderInfo to the given enum value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetAddressType(object a, FenviDor.Hmi.Address.AddressType value)
        {((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).AddressType = value;

        }
        /// <summary>
        /// Stores VariableAddress as a string; a non-string b throws InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetVariableAddress(object a, object b)
        {((FenviDor.Build.IotMqttBuilder.MonitorPointBuilderInfo)a).VariableAddress = (string)b;

        }


    }
}
