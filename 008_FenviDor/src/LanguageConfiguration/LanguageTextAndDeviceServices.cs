/*
 * Declares three interfaces that each extend a read-only service with more members: language
 * defaults, text library lookup and editing, and device model access with per-device ids. Only
 * signatures are given here, so lookup rules and error handling belong to the implementing
 * classes.
 */
namespace LanguageConfiguration
{
    using FenviDor.Hmi.Configurations.Language;

    interface ILanguageDefaults : IReadonlyLanguageConfigService
    {
        int DefaultLanguageId { get; }

        string DefaultFontName { get; }
    }
}
namespace TextLibrary
{
    using System;
    using System.Collections.Generic;
    using Torvoto;
    using Torvoto.Annotations;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Common;
    using FenviDor.Hmi.Rule;
    using FenviDor.Hmi.TextLibrary;
    using FenviDor.Hmi.Models.Address;
    using BuildContexts;

    interface ITextLibraryAccess : IReadonlyTextLibraryService
    {
        [NotNull]
        TStr GetTStr(Guid textLibId);

        [NotNull]
        TStr GetTStr(Guid textLibId, int languageId, bool checkLanguageId = false);

        [NotNull]
        TStr GetTStr([NotNull] TxtLibItm txtLibItm);

        [NotNull]
        IEnumerable<TxtLibItm> GetTxtLibItms();

        /// <summary>
        /// Takes a List while GetTxtLibItms returns an IEnumerable, so callers must materialise
        /// items before setting them.
        /// </summary>
        void SetTxtLibItms(List<TxtLibItm> txtLibItms);

        [NotNull]
        TStr GetLanguageIndependentTStr(Guid unitId, int languageId, IBuildContext textType, bool checkLanguageId = false);

        void Freeze();

        /// <summary>
        /// The two overloads differ by address form; only the IWritableAddress one accepts
        /// checkLanguageId.
        /// </summary>
        [NotNull]
        TStr GetStringTableTStr(IBuildContext textType, string unitName, VariableType variableType, int languageId, IWritableAddress address, bool checkLanguageId = false);
        [NotNull]
        TStr GetStringTableTStr(IBuildContext textType, string unitName, VariableType variableType, int languageId, AddressData address);
    }
}
namespace DeviceHosting
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Device;
    using FenviDor.Hmi.Rule;

    interface IDeviceModelService : IReadonlyDeviceService
    {
        [NotNull]
        HMIProjectModel Model { get; }

        /// <summary>
        /// Port and remote ids are both ushort values looked up by the same device Guid.
        /// </summary>
        ushort GetPortId(Guid hmiDeviceID);

        ushort GetRemoteId(Guid hmiDeviceID);

        void Check([NotNull] IRuleContext ruleContext);
    }
}
