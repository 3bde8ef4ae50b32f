/*
 * Recipe normal settings. The browse mode holds optional page and hidden registers, each a flag
 * with an address; the operation-log part reuses this type. The keyboard config holds key mode, a
 * bit control address, the popup keyboard choice and the Guids of the number and character
 * keyboards.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Hmi.Components.Parts.Recipe.Normal
{
    public interface IRecipeNormalSetting
    {
        IBrowseMode BrowseModel { get; }
        IKeyBoradConfig KeyBoradConfig { get; }
    }

    public interface IBrowseMode
    {
        bool UsePageReg { get; }
        INewAddress PageAddress { get; }

        bool UseHiddenReg { get; }
        INewAddress HiddenAddress { get; }
    }

    public interface IKeyBoradConfig
    {
        KeyMode KeyMode{get;}
        INewAddress BitControlAddress { get; }
        SettingPopKey UsePopKeyBoard { get; }
        IKeyBoardSetting KeyBoardSetting{ get; }
    }

    public interface IKeyBoardSetting
    {
        System.Guid NumberKeyBoardId { get; }
        System.Guid CharKeyBoardId { get; }
    }
}
