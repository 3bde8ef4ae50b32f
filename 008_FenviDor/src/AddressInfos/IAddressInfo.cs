using System;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;

namespace AddressInfos
{
    /// <summary>
    /// 构建时一个地址的寄存器视图：工程地址的包装（AddressWrapping.DeviceAddress）与其快照
    /// （RegisterModels.RegisterDescriptor）实现它；寄存器表按它比较、编号并复制地址。
    /// </summary>
    internal interface IAddressInfo
    {
        AddressType AddressType { get; }

        DataType? DataType { get; }

        Guid TargetId();

        RegisterIdentity? RegisterRef();

        FormulaRegisterKey? FormulaKey();

        SpeedType? SpeedKind();

        int BitOffset();

        bool IsBitAddress();

        bool IsReadOnly();

        uint DeviceIndex();

        uint Index();

        uint SubIndex();

        int Decimals();

        uint WordOffset();

        int Length();

        bool IsSigned();

        string Label();

        bool IsHidden();

        int Priority();

        bool IsVisible();
    }
}
