/*
 * Turns a switch data-transfer model into an Oper record for the build output.
 * BuildSwitchDataTransferOper reads the model through small accessor methods that cast it to
 * SwitchDataTransferModel and the context to IBuildContext. It then fills three parameter slots in
 * order: slot 0 holds the register count, slot 1 the source address and slot 2 the aim address.
 * The count comes either from a variable word, compiled with five services from the context's
 * HmiServiceContainer, or from a constant converted to uint. Addresses come from word or bit
 * properties depending on the transfer data type, word addresses may get extra flag fields from
 * the transport data type, and unexpected enum values throw InvalidOperationException.
 */
using System;
using System.Windows;

using Torvoto;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer;
using SwitchDataTransferDataType = FenviDor.Hmi.Components.Parts.SwitchPart.SwitchDataTransferDataType;
using TransferDataType = FenviDor.Hmi.Components.Parts.SwitchPart.TransferDataType;
using SwitchDataTransferRegisterCountType = FenviDor.Hmi.Components.Parts.SwitchPart.SwitchDataTransferRegisterCountType;

// ReSharper disable once CheckNamespace
namespace SwitchDataTransferBuild
{
    static class SwitchDataTransferCompiler
    {
        /// <summary>
        /// Builds a new Oper on each call; this method only reads the model and context through the
        /// accessors below and writes nothing back to them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Oper BuildSwitchDataTransferOper(this object model, object buildContext)
        {
            // Every result starts from the same base flag, and the two-way setting is the only
            // step that changes the Oper's own _flag; the later steps touch only the parameter
            // flags.
            Oper _result = new Oper { _flag = 0x00000701, };
            if (IsTwoWayTransfer(model))
            {
                BitHelper.SetBitOn(ref _result._flag, 24);
            }

            SwitchDataTransferRegisterCountType registerCountType = GetRegisterCountType(model);
            if (registerCountType == SwitchDataTransferRegisterCountType.Variable)
            {
                // The variable word is compiled with BuildAddressValue, taking the services
                // returned by TagNameService, HmiProjectService, AddressLabelService,
                // DeviceTagLibraryService and SessionCache in that order; the services container
                // is fetched from the context again for each argument.
                _result._prm[0] = (Var)CreateTransferVariable(
                    GetRegisterCountVariableWord(model),
                    ReadTagName(GetServices(buildContext)),
                    ReadTagType(GetServices(buildContext)),
                    ReadTagAddress(GetServices(buildContext)),
                    ReadTagDataType(GetServices(buildContext)),
                    ReadTagBit(GetServices(buildContext)));
            }
            else
            {
                // Any count type other than Variable or Constant ends the build here, with the
                // enum's name appended to the message, so a new enum member needs its own branch
                // above.
                if (registerCountType != SwitchDataTransferRegisterCountType.Constant)
                {
                    throw new InvalidOperationException((string)ConcatStrings("数据类型数据异常", GetRegisterCountType(model).ToString()));
                }
                // The constant is stored as a double and converted with Convert.ToUInt32, which
                // rounds to the nearest integer with ties to even (2.5 gives 2, 3.5 gives 4) and
                // throws OverflowException for values that round outside the uint range, such as
                // -1, before any Var is built.
                _result._prm[0] = (Var)BoxRegisterCount(ToUnsignedRegisterCount(GetRegisterCountConstant(model)));
            }

            SwitchDataTransferDataType dataType = GetTransferDataType(model);
            if (dataType == SwitchDataTransferDataType.Word)
            {
                // Word addresses are compiled against the whole build context, unlike the count
                // variable, which receives individual services.
                _result._prm[1] = (Var)CreateVariable(GetSourceAddressWord(model), buildContext);
                _result._prm[2] = (Var)CreateVariable(GetAimAddressWord(model), buildContext);
                // Without a transport data type, the 4-bit field at bit 12 of both parameter flags
                // is cleared to 0 and the method returns early, so the 6-bit field at bit 16 keeps
                // whatever CreateVariable put there.
                if (!IsUseTransportDataType(model))
                {
                    BitHelper.SetBits(ref _result._prm[1]._flag, 12, 4, 0);
                    BitHelper.SetBits(ref _result._prm[2]._flag, 12, 4, 0);
                    return _result;
                }

                // Each case writes identical values into slots 1 and 2, so the source and aim
                // flags always match.
                switch (GetTransportDataType(model))
                {
                    // Signed16 and Signed32 both put 1 into the 4-bit field at bit 12 and differ
                    // only in the 6-bit field at bit 16, which gets 16 or 32; 32 fits because six
                    // bits hold up to 63.
                    case TransferDataType.Signed16:
                        BitHelper.SetBits(ref _result._prm[1]._flag, 12, 4, 1);
                        BitHelper.SetBits(ref _result._prm[2]._flag, 12, 4, 1);
                        BitHelper.SetBits(ref _result._prm[1]._flag, 16, 6, 16);
                        BitHelper.SetBits(ref _result._prm[2]._flag, 16, 6, 16);
                        break;
                    case TransferDataType.Signed32:
                        BitHelper.SetBits(ref _result._prm[1]._flag, 12, 4, 1);
                        BitHelper.SetBits(ref _result._prm[2]._flag, 12, 4, 1);
                        BitHelper.SetBits(ref _result._prm[1]._flag, 16, 6, 32);
                        BitHelper.SetBits(ref _result._prm[2]._flag, 16, 6, 32);
                        break;
                    // Unsigned16, and any enum value not listed, leaves both flags exactly as
                    // CreateVariable built them, unlike the early return above, where the 4-bit
                    // field is forced to 0.
                    case TransferDataType.Unsigned16:
                        break;
                    // Bcd16 sets only the 4-bit field, to 3, and leaves the 6-bit field untouched.
                    case TransferDataType.Bcd16:
                        BitHelper.SetBits(ref _result._prm[1]._flag, 12, 4, 3);
                        BitHelper.SetBits(ref _result._prm[2]._flag, 12, 4, 3);
                        break;
                }
                return _result;
            }

            // The Word branch always returns before this point, so only a value that is neither
            // Word nor Bit reaches the throw.
            if (dataType != SwitchDataTransferDataType.Bit)
            {
                throw new InvalidOperationException((string)ConcatStrings("SwitchDataTransferDataType数据异常", GetTransferDataType(model).ToString()));
            }
            // Bit transfers use the bit address properties and change no flags, so the transport
            // data type settings have no effect on them.
            _result._prm[1] = (Var)CreateVariable(GetSourceAddressBit(model), buildContext);
            _result._prm[2] = (Var)CreateVariable(GetAimAddressBit(model), buildContext);
            return _result;
        }
 /// <summary>
 /// The static constructor runs InitializeRuntime before the first call into the class, so
 /// EnsureHooked on the embedded resource loader has run before any build.
 /// </summary>
 static SwitchDataTransferCompiler(){InitializeRuntime();}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsTwoWayTransfer(object model){return ((SwitchDataTransferModel)model).IsTransferByTwoWay;}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static SwitchDataTransferRegisterCountType GetRegisterCountType(object model){return ((SwitchDataTransferModel)model).SwitchDataTransferRegisterCountType;}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static double GetRegisterCountConstant(object model){return ((SwitchDataTransferModel)model).RegisterCountConstant;}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static uint ToUnsignedRegisterCount(double value){return Convert.ToUInt32(value);}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object BoxRegisterCount(uint value){return Torvoto.Encoding.Conversion.VarFactory.UIntToVar(value);}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetRegisterCountVariableWord(object model){return ((SwitchDataTransferModel)model).RegisterCountVariableWord;}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetServices(object context){return ((BuildContexts.IBuildContext)context).Services;}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object ReadTagName(object services){return ((BuildServices.HmiServiceContainer)services).TagNameService();}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object ReadTagType(object services){return ((BuildServices.HmiServiceContainer)services).HmiProjectService();}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object ReadTagAddress(object services){return ((BuildServices.HmiServiceContainer)services).AddressLabelService();}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object ReadTagDataType(object services){return ((BuildServices.HmiServiceContainer)services).DeviceTagLibraryService();}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object ReadTagBit(object services){return ((BuildServices.HmiServiceContainer)services).SessionCache();}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object CreateTransferVariable(object address,object tagName,object tagType,object tagAddress,object tagDataType,object tagBit){return AddressCompiler.RegisterCompiler.BuildAddressValue(address, tagName, tagType, tagAddress, tagDataType, tagBit);}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object ConcatStrings(object first,object second){return (((string)first)+((string)second));}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static SwitchDataTransferDataType GetTransferDataType(object model){return ((SwitchDataTransferModel)model).SwitchDataTransferDataType;}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetSourceAddressBit(object model){return ((SwitchDataTransferModel)model).SourceAddressBit;}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object CreateVariable(object address,object context){return AddressCompiler.RegisterCompiler.BuildVarFromAddress(address, context);}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetAimAddressBit(object model){return ((SwitchDataTransferModel)model).AimAddressBit;}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetSourceAddressWord(object model){return ((SwitchDataTransferModel)model).SourceAddressWord;}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetAimAddressWord(object model){return ((SwitchDataTransferModel)model).AimAddressWord;}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsUseTransportDataType(object model){return ((SwitchDataTransferModel)model).IsUseTransportDatatype;}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static TransferDataType GetTransportDataType(object model){return ((SwitchDataTransferModel)model).TransportDataType;}
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static void InitializeRuntime(){EmbeddedResources.EmbeddedResourceLoader.EnsureHooked();}
}}
