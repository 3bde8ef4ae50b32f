using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using IAddressInfo = AddressInfos.IAddressInfo;

namespace AddressSettings
{
    /// <summary>
    /// 一个地址按变量（Var）编译时读取的设置：AddressViews.AddressViewModel 与 Hmi.AddressBindings.AddressBinding
    /// 实现它，AddressCompiler.RegisterCompiler.BuildVar 按它写出标志位和各个地址。
    /// </summary>
    internal interface IAddressSettings
    {
        AddressType AddressType { get; }

        DataType? DataType { get; }

        bool IsReadOnly();

        uint Index();

        bool IsBitAddress();

        bool IsMultiBit();

        bool IsBcd();

        MultiBitCombineDataType? MultiBitCombine();

        int? BitCount();

        IAddressInfo MainView();

        IAddressInfo StationView();

        IAddressInfo IndexView();

        bool IsSwapped();

        int Precision();

        int Priority();

        bool IsVisible();

        NumberType NumberKind();

        IAddressInfo SubIndexView();
    }
}
