/*
 * Lists, searches and replaces the writable addresses held by the numeric-set settings of a
 * numeric character part. Addresses from the numeric limit settings come first. Then, only when
 * the numeric operator is enabled, they come from the single sub-setting that matches the
 * operator's computation type. Searching walks the same branches while building location paths,
 * and replacing resolves such a path back to its address through the numeric-set location manager.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.NumericLimit;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Logic;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Ratio;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet.Zoom;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart.NumericSet
{
    /// <summary>
    /// 数値型文字列部品設定のアドレス提供クラスを表します。
    /// </summary>
	public class NumericCharNumericSetAddressProvider : AddressProvider
	{
        /// <summary>
        /// Child providers are created from this model on every call, so the current operator
        /// settings are read each time addresses are listed or searched.
        /// </summary>
        private readonly INumericCharNumericSet _model;

        /// <summary>
        /// 新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="model"><see cref="INumericCharNumericSet"/>。</param>
        public NumericCharNumericSetAddressProvider(INumericCharNumericSet model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        /// <summary>
        /// アドレスを取得します。
        /// </summary>
        /// <returns>アドレスのコレクション。</returns>
        public override IEnumerable<IWritableAddress> GetAddresses()
        {
            // Limit addresses are yielded whether or not the operator is in use; as an iterator,
            // none of this runs until the caller enumerates the result.
            foreach (var address in new NumericLimitAddressProvider(_model.NumericLimit).GetAddresses())
            {
                yield return address;
            }

            // With the operator disabled, no operator addresses are yielded, even if ratio, zoom
            // or logic settings are still stored on the model.
            if (_model.NumericOperator.UseNumericalOperator)
            {
                var model = _model.NumericOperator.NumericOperator;
                // Only the active computation type's settings are visited; a type without a case
                // here, such as the sub-macro type, contributes nothing.
                switch (model.ComputationType)
                {
                    case Hmi.Components.Parts.NumericCharPart.NumericalComputationType.RatioTransformation:
                        foreach (var address in new RatioConversionAddressProvider(model.RatioConversion).GetAddresses())
                        {
                            yield return address;
                        }

                        break;
                    case Hmi.Components.Parts.NumericCharPart.NumericalComputationType.Zoom:
                        foreach (var address in new ZoomAddressProvider(model.Zoom).GetAddresses())
                        {
                            yield return address;
                        }

                        break;
                    case Hmi.Components.Parts.NumericCharPart.NumericalComputationType.LogicOperation:
                        foreach (var address in new LogicOperatorAddressProvider(model.LogicOperator).GetAddresses())
                        {
                            yield return address;
                        }

                        break;
                }
            }
        }

	    /// <summary>
	    /// アドレスを置換します。
	    /// </summary>
	    /// <param name="locatingContext"><see cref="LocatingContext"/>。</param>
	    /// <param name="options"><see cref="AddressReplaceOptions"/>。</param>
	    /// <returns>置換された <see cref="IAddress"/>。</returns>
	    protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
	    {
	        // The path in the locating context is resolved by the location manager to the writable
	        // address currently stored there, and that address is what the options replace.
	        return options.Replace(new NumericCharNumericSetLocationManager(_model).GetData<IWritableAddress>(locatingContext));
	    }

        /// <summary>
        /// アドレスを検索します。
        /// </summary>
        /// <param name="parentLocation">親のロケーション。</param>
        /// <param name="filter">フィルタ。</param>
        /// <returns>アドレスを検索した結果のコレクション。</returns>
	    protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
	    {
	        // Result locations are built from the same frame constants that the location manager
	        // dequeues, so a found address can be resolved again for replacement; limit results
	        // sit under the LimitValue frame.
	        foreach (var result in new NumericLimitAddressProvider(_model.NumericLimit).FindAddresses(parentLocation.AppendNew(NumericCharNumericSetLocationTable.LimitValue), filter))
	        {
	            yield return result;
	        }

	        if (_model.NumericOperator.UseNumericalOperator)
	        {
	            var model = _model.NumericOperator.NumericOperator;
	            // Operator sub-settings sit one level deeper, for example parent +
	            // NumericalOperator + Zoom, which matches the two frames the location manager
	            // dequeues for this branch.
	            var numericalOperatorParentLocation = parentLocation.AppendNew(NumericCharNumericSetLocationTable.NumericalOperator);
	            // The branches mirror GetAddresses, so a search covers exactly the addresses that
	            // are listed.
	            switch (model.ComputationType)
	            {
	                case Hmi.Components.Parts.NumericCharPart.NumericalComputationType.RatioTransformation:
	                    foreach (var result in new RatioConversionAddressProvider(model.RatioConversion).FindAddresses(numericalOperatorParentLocation.AppendNew(NumericCharNumericSetLocationTable.RatioConversion), filter))
	                    {
	                        yield return result;
	                    }

	                    break;
	                case Hmi.Components.Parts.NumericCharPart.NumericalComputationType.Zoom:
	                    foreach (var result in new ZoomAddressProvider(model.Zoom).FindAddresses(numericalOperatorParentLocation.AppendNew(NumericCharNumericSetLocationTable.Zoom), filter))
	                    {
	                        yield return result;
	                    }

	                    break;
	                case Hmi.Components.Parts.NumericCharPart.NumericalComputationType.LogicOperation:
	                    foreach (var result in new LogicOperatorAddressProvider(model.LogicOperator).FindAddresses(numericalOperatorParentLocation.AppendNew(NumericCharNumericSetLocationTable.LogicOperator), filter))
	                    {
	                        yield return result;
	                    }

	                    break;
	            }
	        }
	    }
    }
}
