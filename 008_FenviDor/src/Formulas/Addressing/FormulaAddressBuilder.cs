namespace Formulas.Addressing
{
    using Torvoto.Annotations;
    using Torvoto.Services;
    using FenviDor.Hmi.Locating;
    using FenviDor.Hmi.Models.Formula;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The builder for the formulas.
    /// </summary>
    internal partial class FormulaAddressBuilder
    {
        /// <summary>
        /// The string parser.
        /// </summary>
        private readonly IStringParser stringParser;

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="stringParser">The string parser to be used.</param>
        /// <exception cref="ArgumentNullException">stringParser.</exception>
        public FormulaAddressBuilder([NotNull] IStringParser stringParser)
        {
            HFtGhA2BBoWUdrIs6LcF(this);
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            this.stringParser = stringParser;
        }

        /// <summary>
        /// Builds the model.
        /// </summary>
        /// <param name="buildContext">The build context.</param>
        /// <param name="maxAddressId">The maximum id of used addresses.</param>
        /// <param name="usedAddresses">A dictionary, that contains the associations of the <see cref="AddressBase" /> instances to their ids.</param>
        /// <returns>The result.</returns>
        /// <exception cref="ComponentLocationError">The formulas could not be built.</exception>
        /// <exception cref="ArgumentNullException">buildContext.</exception>
        [NotNull]
        public FormulaTable Build([NotNull] BuildContext buildContext, int maxAddressId, out IDictionary<AddressBase, int> usedAddresses)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            try
            {
                AddressIndexer addressIndexer = new AddressIndexer(maxAddressId);
                // The out parameter is set to the live map before any formula is processed, so it
                // fills up as addresses are registered during the loop below.
                usedAddresses = addressIndexer.AddressMap;
                // Progress message is reported before any formula is built.
                buildContext.rdp73NVVaZ(string.Format(this.stringParser.Parse("${res:Build_BuildingMessage}"), this.stringParser.Parse("${res:FormulaReference}")));
                FormulaTable formulaTable = new FormulaTable();
                IEnumerable<FormulaModel> formulas = buildContext.Services.Q9I2OrXRcB.GetFormulas();
                int index = 0;
                foreach (FormulaModel formula in formulas)
                {
                    // Incremented before use so numbering starts at one; an empty formula sequence
                    // yields an empty table.
                    ++index;
                    // The delegate hands RegisterAddress to the factory, so every address a
                    // formula uses receives its id here, in formula order. Entry numbers are
                    // one-based: the first formula gets 1, the third gets 3.
                    formulaTable.yMhru8mok7().Add(new AddressEntry<FormulaAddressKind>(Convert.ToUInt32(index), AddressFactory.xdeKZGx4lv(formula, new Func<AddressBase, int>(addressIndexer.RegisterAddress), buildContext.Services.kMe2rQavWU, buildContext.Services.kYj2sWSZXH, buildContext.Services.XRE20Y47gP)));
                }

                return formulaTable;
            }
            catch (Exception)
            {
                // Every failure, including ArgumentException from duplicate addresses, is replaced
                // by an error located at the formula section; the original exception is not
                // attached.
                ComponentLocationError error = new ComponentLocationError();
                error.MDqDnm1j5b(RootLocationTable.Formula);
                throw error;
            }
        }

        /// <summary>
        /// Creates the necessary address mapping (from <see cref="AddressBase" /> to int).
        /// </summary>
        private partial class AddressIndexer
        {
            /// <summary>
            /// The last id used.
            /// </summary>
            private int lastAddressId;

            /// <summary>
            /// The mapping of the addresses to their ids.
            /// </summary>
            private readonly IDictionary<AddressBase, int> addressMap;

            /// <summary>
            /// Creates a new instance of this class.
            /// </summary>
            /// <param name="maxAddressId">The maximum id to be used as a base.</param>
            public AddressIndexer(int maxAddressId)
            {
                TCdDFLxel20piFLeX8Xi(this);
                // Ids are issued above this base, so the caller must pass the highest id already
                // taken.
                this.lastAddressId = maxAddressId;
                this.addressMap = new Dictionary<AddressBase, int>();
            }

            /// <summary>
            /// Gets the mapping of the addresses to their ids.
            /// </summary>
            public IDictionary<AddressBase, int> AddressMap
            {
                get
                {
                    return this.addressMap;
                }
            }

            /// <summary>
            /// Gets an id for the provided <see cref="AddressBase"/>.
            /// </summary>
            /// <param name="addressModel">The address model.</param>
            /// <returns>The id.</returns>
            /// <exception cref="ArgumentNullException">addressModel.</exception>
            public int RegisterAddress([NotNull] AddressBase addressModel)
            {
                if (addressModel == null)
                {
                    throw new ArgumentNullException("addressModel");
                }

                // Pre-increment so the first id handed out is maxAddressId + 1 and each later one
                // is one higher, e.g. maxAddressId 40 yields 41, 42, 43. Ids therefore never
                // collide with the ids already in use below the base.
                ++this.lastAddressId;
                // Dictionary.Add throws ArgumentException when the same address instance is
                // registered twice; lastAddressId has already been advanced by then, and inside
                // Build the exception becomes a ComponentLocationError.
                this.AddressMap.Add(addressModel, this.lastAddressId);
                return this.lastAddressId;
            }
        }
    }
}
