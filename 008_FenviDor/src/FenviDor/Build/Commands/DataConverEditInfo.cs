/*
 * A CSLA-registered model that exposes one Recipe DataTable property on top of XmlFileModelBase,
 * with an empty Save override.
 */
using System.Data;
using System.Linq.Expressions;
using Csla;


namespace FenviDor.Build.Commands
{
    public class DataConverEditInfo : FenviDor.Model.XmlFileModelBase<DataConverEditInfo>
    {
        public DataTable Recipe
        {
            get { return GetProperty(RecipeProperty); }
            // LoadProperty stores the value directly, without CSLA rule checks or change tracking.
            private set { LoadProperty(RecipeProperty, value); }

        }

        public static readonly PropertyInfo<DataTable> RecipeProperty =
            RegisterProperty<DataTable>(c => c.Recipe);

        protected override void Save(string fileName)
        {
        }
    }
}
