/*
 * Validates a database-operation part and reports errors into the rule context at locations under
 * the given parent.
 */
using System;
using FenviDor.Hmi.Components.Parts.DbOperation;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Components.Parts.DbOperation
{
    public class DbOperationChecker : IChecker
    {
        private readonly IDbOperation _model;

        public DbOperationChecker(IDbOperation model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null) throw new ArgumentNullException(nameof(ruleContext));
            if (parentLocation == null) throw new ArgumentNullException(nameof(parentLocation));

            // =====================================
            // 检查数据库操作是否启用了导入或导出
            // =====================================
            if (_model.UseDbOpeartion && !_model.GuiExport.UseExport && !_model.GuiImport.UseImport)
            {
                // Enabling the database operation while neither export nor import is switched on
                // is reported as an error at the DbOperation frame.
                ruleContext.AddErrorResult(
                    StringParser.Parse("${res:Hmi.Main.DbOperation.ValidError}"),
                    parentLocation.AppendNew(DbOperationLocationTable.DbOperation));
            }
            // =====================================
            // 检查地址
            // =====================================
            var addressProvider = new DbOperationAddressProvider(_model);
            // Each result pairs an address with the location it was found at, so address errors
            // point at the exact import or export field.
            foreach (var addressSearchResult in addressProvider.GetAddresses(parentLocation))
            {
                // String-typed addresses are checked with the condition value flag on; every other
                // data type is checked without it.
                var useConditionValue = addressSearchResult.Address.DataType == DataType.String;
                AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, useConditionValue);
            }
        }
    }
}
