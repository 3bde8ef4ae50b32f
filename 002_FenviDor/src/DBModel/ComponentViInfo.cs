/*
 * Exposes two string properties, ComponentId and ComponentName, on an XmlFileModelBase subclass.
 * Reads and writes go through CSLA GetProperty and SetProperty on the registered static
 * PropertyInfo fields.
 */
using Csla;
using FenviDor.Model;

namespace FenviDor.DBModel
{
    public class ComponentViInfo : XmlFileModelBase<ComponentViInfo>
    {
        public static readonly PropertyInfo<string> ComponentIdProperty = RegisterProperty<string>(c => c.ComponentId);
        public string ComponentId
        {
            get { return GetProperty(ComponentIdProperty); }
            set { SetProperty(ComponentIdProperty, value); }
        }

        public static readonly PropertyInfo<string> ComponentNameProperty = RegisterProperty<string>(c => c.ComponentName);
        public string ComponentName
        {
            get { return GetProperty(ComponentNameProperty); }
            set { SetProperty(ComponentNameProperty, value); }
        }

        /// <summary>
        /// Overridden to return at once, so a save routed through this method writes nothing to
        /// fileName.
        /// </summary>
        protected override void Save(string fileName)
        {
            // 不做处理
            return;
        }
    }
}
