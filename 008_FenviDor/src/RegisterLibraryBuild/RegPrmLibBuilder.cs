/*
 * Turns the register records from the build context's register table into a library frame of
 * register parameter items. Build walks the records in enumeration order, numbers each by its
 * position, compiles a parameter only for records that have no frame item yet, and stores it back
 * on the record. It then adds every record's item to the result and hands the records to the
 * window metadata manager. Any failure is logged and rethrown as a location frames exception.
 * AddAddresses instead appends items from a caller-supplied map of addresses to numbers.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Device;
using AddressCompiler;
using AddressInfos;
using BuildContexts;
using DeviceHosting;
using DeviceTagAccess;
using FormulaRegistries;
using LocationState;
using RegistrationItems;
using VariableTags;
using WindowMetadata;

namespace RegisterLibraryBuild
{
    /// <summary>
    /// Builds register parameters library.
    /// </summary>
    internal class RegPrmLibBuilder
    {
        #region Constructors

        /// <exception cref="ArgumentNullException"><paramref name="stringParser"/> is <c>null</c>.</exception>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RegPrmLibBuilder([NotNull] IStringParser stringParser)
        {
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            this.stringParser = stringParser;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Builds register parameters.
        /// </summary>
        /// <param name="buildContext">
        /// Current project's building logic.
        /// </param>
        /// <returns>
        /// Register parameter library frame.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="buildContext"/> is <c>null</c>.</exception>
        [NotNull]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public RegPrmLibFrm Build([NotNull] IBuildContext buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            try
            {
                var result = new RegPrmLibFrm();

                // The counter starts at zero and is incremented before use, so the first record
                // gets item number 1 and the third gets 3.
                var offset = 0u;
                IEnumerable<FrmItemRecord> controllers = buildContext.Services.RegisterTableService().GetRegisters();
                IEnumerator<FrmItemRecord> enumerator = controllers.GetEnumerator();

                try
                {
                    while (enumerator.MoveNext())
                    {
                        FrmItemRecord controller = enumerator.Current;

                        // The increment comes before the null check, so records that already carry
                        // an item still use up their number and positions stay aligned with
                        // enumeration order.
                        ++offset;

                        // ReSharper disable once PossibleNullReferenceException
                        if (controller.GetFrmItem() == null)
                        {
                            // The compiled item is cached on the record itself, so a later Build
                            // over the same records reuses it instead of compiling again. The
                            // read-only flag is taken from the owner key.
                            controller.SetFrmItem(
                                new LibFrmItem<RegPrm>(
                                    offset,
                                    RegisterCompiler.BuildRegPrm(
                                        controller.GetOwnerKey(),
                                        buildContext.Services.HmiProjectService(),
                                        buildContext.Services.ProjectSettingsService(),
                                        buildContext.Services.AddressLabelService(),
                                        buildContext.Services.DeviceTagLibraryService(),
                                        buildContext.Services.SessionCache(),
                                        controller.GetOwnerKey().IsReadOnly())));
                        }

                        // ReSharper disable once PossibleNullReferenceException
                        result.Items.Add(controller.GetFrmItem());
                    }
                }
                finally
                {
                    // The enumerator is disposed whether the loop ends normally or throws.
                    enumerator?.Dispose();
                }

                // This runs only after every record has been added, so metadata is not saved when
                // the loop fails.
                WindowMetadataManager.GetInstance().SaveLibRegMetadata(System.Linq.Enumerable.ToList(controllers));

                return result;
            }
            catch (Exception x)
            {
                // The original exception is logged in full here because the exception thrown below
                // does not carry it.
                buildContext.Logger().Error(x.Message, x);

                // The replacement exception only holds a tab frame and an identity frame, here the
                // Com1 device tab under the Devices root.
                var exception = new LocationFrames();
                exception.TabItemLocationFrame = DeviceLocationTable.Com1;
                exception.IdentityLocationFrame = RootLocationTable.Devices;
                throw exception;
            }
        }

        /// <summary>
        /// Appends one item per map entry, in the dictionary's enumeration order, using the entry's
        /// value as the item number. A value of 5 gives item 5, and a negative value wraps when
        /// cast to unsigned, so -1 becomes 4294967295. Duplicate numbers are not checked, and only
        /// the map is tested for null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AddAddresses(RegPrmLibFrm result, [NotNull] IDictionary<IAddressInfo, int> addresses, IDeviceModelService deviceModelService, IFormulaRegistry formulaRegistry, IReadonlyAddressLabelService addressLabelService, IDeviceTagService deviceTagService, IVariableTagService variableTagService)
        {
            if (addresses == null)
            {
                throw new ArgumentNullException("addresses");
            }

            foreach (var ad in addresses)
            {
                // ReSharper disable once PossibleNullReferenceException
                result.Items.Add(
                    new LibFrmItem<RegPrm>(
                        (uint)ad.Value,
                        RegisterCompiler.BuildRegPrm(ad.Key, deviceModelService, formulaRegistry, addressLabelService, deviceTagService, variableTagService, ad.Key.IsReadOnly())));
            }
        }
        #endregion

        private readonly object stringParser;
    }
}
