/*
 * Validates an operation-log part: first each address it exposes, then each row of its log table.
 * Addresses come from OperateLogNormalAddressProvider with their locations already attached. Rows
 * are handed to OperateLogTableChecker under a dgMain frame followed by the row's index, the same
 * path shape that OperateLogNormalLocationManager decodes.
 */
#region

using System;
using System.Linq;

using FenviDor.Hmi.Components.Parts.OperateLogPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Models;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.OperateLogPart.Normal
{
    /// <summary>
    /// OperateLogNormalChecker
    /// </summary>
    public class OperateLogNormalChecker
    {
        private readonly IOperateLogNormalModel _model;

        /// <summary>
        /// 构造函数：后续的校验以model为准
        /// </summary>
        public OperateLogNormalChecker([Torvoto.Annotations.NotNull]
			IOperateLogNormalModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        /// <summary>
        /// 执行校验
        /// </summary>
        /// <param name="ruleContext"></param>
        /// <param name="parentLocation"></param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            //（1）检查地址
            var addressProvider = new OperateLogNormalAddressProvider(_model);
            foreach (var result in addressProvider.GetAddresses(parentLocation))
            {
                AddressUtils.Check(result.Address, ruleContext, result.Location, false);
            }

            //（3）检查表格内容：
            var table = parentLocation.AppendNew(OperateLogNormalLocationTable.dgMain);
            if (_model.TableCollection.Any())
            {
                var collection = _model.TableCollection.ToList();
                foreach (var item in collection)
                {
                    var checker = new OperateLogTable.OperateLogTableChecker(item, _model);
                    // IndexOf returns the first equal entry, so for rows [a, b, c] the third row
                    // is located as dgMain/2; a row appearing twice would report the earlier index
                    // both times.
                    checker.Check(ruleContext, table.AppendNew(OperateLogNormalLocationTable.GetIndexLocationFrame(collection.IndexOf(item))));
                }
            }
        }
    }
}
