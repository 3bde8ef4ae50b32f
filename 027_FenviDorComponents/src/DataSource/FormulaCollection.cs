/*
 * Lists every formula in the current project as an Id-to-name pair, with "RP_" put before each
 * name. Fetch builds it through the CSLA data portal.
 */
using System;
using Csla;
using FenviDor.Project;

namespace FenviDor.Components.DataSource
{
    public class FormulaCollection : NameValueListBase<Guid, string>
    {
        private FormulaCollection()
        {
        }

        public static FormulaCollection Fetch()
        {
            return DataPortal.Fetch<FormulaCollection>();
        }

        private void DataPortal_Fetch()
        {
            // A project with no formulas yields an empty list.
            foreach (var v in FsProjectService.CurrentProject.FormulaLib.Formulas)
            {
                this.Items.Add(
                    new NameValuePair(v.Id, "RP_" + v.NormalInfo.Name));
            }
        }
    }
}
