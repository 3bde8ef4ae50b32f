/*
 * Runs the rule checks for a data transmission list in two passes. First, each item is checked by
 * a DataTransmissionItemChecker under the path parent → DataTransmission frame → index frame. Then
 * every address returned by the list address provider is checked with AddressUtils.Check at its
 * reported location. A null item collection skips both passes.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart
{
    /// <summary>
    /// 数据传送列表 检查类。
    /// </summary>
    public class DataTransmissionListChecker
    {
        private readonly IDataTransmissionListModel _model;

        /// <summary>
        /// 初始化 DataTransmissionListChecker 类。
        /// </summary>
        /// <param name="model">
        /// 数据传送数据模型。
        /// </param>
        public DataTransmissionListChecker([NotNull] IDataTransmissionListModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            this._model = model;
        }

        /// <summary>
        /// 执行检查。
        /// </summary>
        /// <param name="ruleContext">
        /// 规则上下文。
        /// </param>
        /// <param name="parentLocation">
        /// 父位置标记。
        /// </param>
        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (ruleContext == null)
                throw new ArgumentNullException("ruleContext");
            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");
            // This early return also skips the address pass, so a list without items reports
            // nothing.
            if (_model.DataTransmission == null)
                return;
            var items = _model.DataTransmission.ToList();
            var parent = parentLocation.AppendNew(DataTransmissionListLocationTable.DataTransmission);
            // The index passed to the item checker comes from IndexOf on the snapshot. For
            // distinct items, the first item is checked under GetIndexLocationFrame(0).
            foreach (var item in items)
                new DataTransmissionItemChecker(item).Check(ruleContext, parent.AppendNew(
                    DataTransmissionListLocationTable.GetIndexLocationFrame(items.IndexOf(item))));

            // The GetAddresses overload that takes parentLocation returns each address paired with
            // its location, and that location is passed to AddressUtils.Check.
            foreach (var resultInfo in new DataTransmissionListAddressProvider(_model).GetAddresses(parentLocation))
                AddressUtils.Check(resultInfo.Address, ruleContext, resultInfo.Location);
        }
    }
}
