/*
 * Builds the recipe library from the formula catalog found among the build context's services.
 * Build walks the formulas in ascending Index order, converts each one through
 * FormulaRecipeBuilder.ToRcpPrm and adds it under a one-based key. The nested AddressAllocator
 * hands out ids counting up from the caller's maxAddressId and records each address it issues in a
 * map, which Build returns through its out parameter. On any exception Build returns null and the
 * map is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AddressInfos;
using BuildContexts;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Formula;
using FenviDor.Utility;
using FormulaCatalog;
using RecipeExport;
using WindowMetadata;

namespace FormulaBuildRecipes
{
    internal class FormulaLibraryBuilder
    {
        #region Fields

        private readonly IStringParser _stringParser;

        #endregion //Fields

        #region Constructors

        #region FormulaLibraryBuilder

        /// <summary>Initializes a new instance of the <see cref="FormulaLibraryBuilder"/> class.</summary>
        /// <param name="stringParser">
        /// The string parser.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="stringParser"/> is null.</exception>
        #endregion //FormulaLibraryBuilder
        public FormulaLibraryBuilder([NotNull] IStringParser stringParser)
        {
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            _stringParser = stringParser;
        }

        #endregion //Constructors

        #region Methods

        #region Build

        /// <summary>The build.</summary>
        /// <param name="buildContext">The build context.</param>
        /// <param name="maxAddressId">The max address id.</param>
        /// <param name="usedAddresses">The used addresses.</param>
        /// <returns>
        /// The <see cref="RcpPrmLibFrm"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">buildContext</exception>
        #endregion //Build
        [NotNull]
        public RcpPrmLibFrm Build([NotNull] IBuildContext buildContext, int maxAddressId, out IDictionary<IAddressInfo, int> usedAddresses)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            try
            {
                AddressAllocator addressAllocator = new AddressAllocator(maxAddressId);
                // The map is handed out before any allocation, so the caller gets the same
                // dictionary that AllocateAddress fills during the loop; if the catalog service is
                // missing, Build returns null but the map stays set and empty.
                usedAddresses = addressAllocator.GetAddressMap();

                var lib = new RcpPrmLibFrm();
                // A project settings service of another type makes the cast yield null.
                FormulaCatalogService formulaCatalog = buildContext.Services.ProjectSettingsService() as FormulaCatalogService;

                if (formulaCatalog == null)
                {
                    return null;
                }

                // With no FormulasById dictionary the library comes back empty and no usage counts
                // or metadata are written.
                if (formulaCatalog.FormulasById != null)
                {
                    int index = 0;
                    int totalItemCount = 0;

                    foreach (FormulaModel formula in formulaCatalog.FormulasById.Values.OrderBy(model => model.Index))
                    {
                        // index is incremented before use, so keys run 1, 2, 3 by sorted position,
                        // not by the formula's own Index; formulas with Index 7 and 3 get keys 2
                        // and 1.
                        index++;
                        // AllocateAddress is passed as a delegate, so every address any conversion
                        // requests advances one counter shared across all formulas.
                        RcpPrm item = FormulaRecipeBuilder.ToRcpPrm(formula, addressAllocator.AllocateAddress, buildContext.Services.HmiProjectService(), buildContext.Services.AddressLabelService(), buildContext.Services.DeviceTagLibraryService(), buildContext.Services.SessionCache(), buildContext.Services.ProjectSettingsService(), buildContext.Services.TextLibraryService(), buildContext.Services.TextLibraryContext(), buildContext.Services.LanguageService(), buildContext, index);
                        totalItemCount += item._itms._nItms;
                        lib.Items.Add(new LibFrmItem<RcpPrm>(Convert.ToUInt32(index), item));
                    }

                    // Slot 4 receives the formula count and slot 5 the item counts summed over all
                    // formulas.
                    UsageInfoHelper.UpdateUsageInfoResCount(4, formulaCatalog.FormulasById.Count());
                    UsageInfoHelper.UpdateUsageInfoResCount(5, totalItemCount);

                    // The metadata is saved in the same Index order that the library keys follow.
                    WindowMetadataManager.GetInstance().SaveLibRcpMetadata(formulaCatalog.FormulasById.Values.OrderBy(x => x.Index).ToList());
                }

                return lib;
            }
            catch (Exception)
            {
                // Addresses allocated before the failure are dropped along with the map.
                usedAddresses = null;
                return null;
            }
        }

        #endregion //Methods

        private class AddressAllocator
        {
            private int _lastAddressId;
            private readonly IDictionary<IAddressInfo, int> _usedAddresses;

            #region GetAddressMap

            /// <summary>Gets the used addresses.</summary>
            public IDictionary<IAddressInfo, int> GetAddressMap()
            {
                return _usedAddresses;
            }

            #endregion //GetAddressMap

            public AddressAllocator(int maxAddressId)
            {
                _lastAddressId = maxAddressId;

                _usedAddresses = new Dictionary<IAddressInfo, int>();
            }

            #region Indexing

            public int AllocateAddress([NotNull] IAddressInfo addressModel)
            {
                if (addressModel != null)
                {
                    // Pre-increment makes the first id maxAddressId + 1, so with 100 the ids are
                    // 101, 102 and so on.
                    _lastAddressId++;
                    // Dictionary.Add throws if the same address object is allocated twice, and
                    // Build's catch then turns that into a null result.
                    GetAddressMap().Add(addressModel, _lastAddressId);
                    return _lastAddressId;
                }
                throw new ArgumentNullException("addressModel");
            }

            #endregion //Indexing
        }
    }
}
