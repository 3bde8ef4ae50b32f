/*
 * Picks a struct tag parser from a driver id when constructed: CodeSys driver ids get a
 * CodesysTagParser, ids 8502 and 8071 get none, and any other id throws.
 */
using System;
using FenviDor.HMIWizard.Configurations.VariableTag.VariableTagParser;
using FenviDor.Hmi.Models.Device;

namespace FenviDor.HMIWizard.Configurations.VariableTag.VariableTagParser
{
    public class VariableTagHelper
    {
        public IParseStructVariableTag StructVariableTagParser { get; private set; }

        public VariableTagHelper(int driverId)
        {
            if (VariableTagUtil.CodeSysDriverIds.Contains(driverId))
            {
                StructVariableTagParser = new CodesysTagParser();
                return;
            }
            // These ids leave StructVariableTagParser null, so callers must check it before use.
            if (8502.Equals(driverId))
            {
                return;
            }
            if (8071.Equals(driverId))
            {
                return;
            }
            throw new Exception("Not Support");
        }
    }
}
