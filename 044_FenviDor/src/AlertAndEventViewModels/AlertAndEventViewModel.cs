/*
 * Gives an alert-and-event control its style from a BinderResources key and makes the info object
 * its data context, all inside the constructor.
 */
using System;
using System.Windows;
using FenviDor.Components.Parts.AlertAndEventPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

using FenviDor.GraphicsDesigner.Binders;



namespace AlertAndEventViewModels
{
    /// <summary>
    /// 报警事件指针组态件的ViewModel
    /// </summary>
    class AlertAndEventViewModel
    {
        /// <summary>
        /// 报警事件指针的模型类
        /// </summary>
        readonly AlertAndEvent model;


        /// <summary>
        /// 报警事件指针的展示类
        /// </summary>
        readonly AlertAndEventInfo view;

        public AlertAndEventViewModel(AlertAndEvent view, AlertAndEventInfo model)
        {
            // When both arguments are null, the control check runs first and the exception names
            // view.
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            else if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            // The names cross here: field model holds the control and field view holds the info
            // object, so InitializeData styles model and binds it to view.
            this.model = view;
            this.view = model;
            this.InitializeData();
        }


        /// <summary>
        /// 数据初始化
        /// </summary>
        private void InitializeData()
        {
            this.model.Style = this.model.FindResource(BinderResources.AlertAndEventStyleKey) as Style;
            this.model.DataContext = this.view;

        }
    }
}
