/*
 * Supplies the list of table selection types (row, column, unit), each paired with a resource
 * placeholder string rather than display text. Fetch goes through the data portal, which runs
 * DataPortal_Fetch to fill the list.
 */
using System;
using Csla;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.Graphicses
{
    [Serializable]
    public class TableSelectedTypeCollection : NameValueListBase<TableSelectedType, string>
    {
        private TableSelectedTypeCollection()
        {

        }

        public static TableSelectedTypeCollection Fetch()
        {
            return DataPortal.Fetch<TableSelectedTypeCollection>();
        }

        private void DataPortal_Fetch()
        {
            // Added through Items, the inner list, so the read-only list needs no unlocking.
            Items.Add(new NameValuePair(TableSelectedType.SelectedRow, "${res:FenviDor.Components.Graphicses.TableSettingView.SelectedRow}"));
            Items.Add(new NameValuePair(TableSelectedType.SelectedColumn, "${res:FenviDor.Components.Graphicses.TableSettingView.SelectedColumn}"));
            Items.Add(new NameValuePair(TableSelectedType.SelectedUnit, "${res:FenviDor.Components.Graphicses.TableSettingView.SelectedUnit}"));
        }
    }
}
