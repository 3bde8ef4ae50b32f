/*
 * Builds a table of formula tags from the project's formulas, but only when the project SDK is a
 * DeviceTagLoader. Tags are numbered from 1 in the formulas' Index order. Each formula's addresses
 * get ids from a private allocator that counts up from the given maximum id, and the allocator's
 * map reaches the caller through the out parameter. Any exception inside Build is replaced by a
 * BuildFailure located at the formula root.
 */
#pragma warning disable 1591
// ReSharper disable All
namespace FormulaBuilding
{
    using System;
    using System.Linq;

    /// <summary>
    /// Builds the formula tag table.
    /// </summary>
    internal class FormulaTagBuilder
    {
        private readonly Torvoto.Services.IStringParser stringParser;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormulaTagBuilder" /> class.
        /// </summary>
        /// <param name="stringParser">The string parser.</param>
        /// <exception cref="System.ArgumentNullException">stringParser</exception>
        public FormulaTagBuilder([Torvoto.Annotations.NotNullAttribute()] Torvoto.Services.IStringParser stringParser)
        {
            if (stringParser == null)
            {
                throw new System.ArgumentNullException("stringParser");
            }
            this.stringParser = stringParser;
        }

        /// <summary>
        /// Builds the formula tags of the specified build context.
        /// </summary>
        /// <param name="buildContext">The build context.</param>
        /// <param name="maxAddressId">The maximum address identifier.</param>
        /// <param name="usedAddresses">The used addresses.</param>
        /// <returns>TagCollection.</returns>
        /// <exception cref="System.ArgumentNullException">buildContext</exception>
        [Torvoto.Annotations.NotNullAttribute()]
        public TagCollection Build([Torvoto.Annotations.NotNullAttribute()] ServiceHost buildContext, int maxAddressId, out System.Collections.Generic.IDictionary<AddressModel, int> usedAddresses)
        {
            if (buildContext == null)
            {
                throw new System.ArgumentNullException("buildContext");
            }
            try
            {
                var localMakeAddressIds = new AddressAllocator(maxAddressId);
                // The out parameter is set before any early return. It is the allocator's live
                // dictionary, so it also holds every id assigned later in the loop.
                usedAddresses = localMakeAddressIds.AddressMap;
                var toReturn = new TagCollection();
                var services = buildContext.Services;
                var loader = services.ProjectSdk as DeviceTagLoader;
                // When the SDK is not a DeviceTagLoader, this returns null and leaves the address
                // map empty.
                if (loader == null)
                {
                    return null;
                }
                if (loader.Formulas != null)
                {
                    var i = 0;
                    var totalSize = 0;
                    // Ordering by Index makes tag ids 1..n follow formula order rather than
                    // dictionary enumeration order.
                    foreach (var task in loader.Formulas.Values.OrderBy(x => x.Index))
                    {
                        i++;
                        // AssignAddress is passed as a callback, so the factory decides how many
                        // addresses each formula registers.
                        var parameter = FormulaTagFactory.Create(task, localMakeAddressIds.AssignAddress, services.FormulaRepository, services.AddressLabelService, services.Range);
                        toReturn.GetTags().Add(new TagItem<FormulaTag>(Convert.ToUInt32(i), parameter));
                        // The cast requires GetValue to return a TagValue; any other type throws
                        // and surfaces as a BuildFailure.
                        totalSize += ((TagValue)parameter.GetValue()).Size;
                    }
                    FenviDor.Utility.UsageInfoHelper.UpdateUsageInfoResCount(4, loader.Formulas.Count());
                    FenviDor.Utility.UsageInfoHelper.UpdateUsageInfoResCount(5, totalSize);
                }
                return toReturn;
            }
            catch (Exception)
            {
                var failure = new BuildFailure();
                failure.SetIdentityLocation(FenviDor.Hmi.Locating.RootLocationTable.Formula);
                throw failure;
            }
        }

        /// <summary>
        /// Hands out sequential ids and records which address received each one.
        /// </summary>
        private class AddressAllocator
        {
            private int currentId;
            private readonly System.Collections.Generic.IDictionary<AddressModel, int> addresses;

            /// <summary>
            /// Initializes a new instance of the <see cref="AddressAllocator" /> class.
            /// </summary>
            /// <param name="initIndex">初始序号</param>
            public AddressAllocator(int initIndex)
            {
                this.currentId = initIndex;
                this.addresses = new System.Collections.Generic.Dictionary<AddressModel, int>();
            }

            public System.Collections.Generic.IDictionary<AddressModel, int> AddressMap
            {
                get { return this.addresses; }
            }

            /// <summary>
            /// 获取参数数字id
            /// </summary>
            /// <param name="addressModel">参数</param>
            public int AssignAddress([Torvoto.Annotations.NotNullAttribute()] AddressModel addressModel)
            {
                if (addressModel == null)
                {
                    throw new System.ArgumentNullException("addressModel");
                }
                // Increments before assigning, so the first id is initIndex + 1. For example,
                // maxAddressId 10 yields 11, 12 and so on.
                this.currentId = this.currentId + 1;
                // Dictionary.Add throws if an equal AddressModel is registered twice, and Build
                // turns that into a BuildFailure.
                this.AddressMap.Add(addressModel, this.currentId);
                return this.currentId;
            }
        }
    }
}
