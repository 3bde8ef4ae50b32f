/*
 * Backs the dialog for adding a monitoring register: it shows the view, listens to the model and
 * its address while the view is open, and closes with a true result when the user confirms.
 * Whenever the model or any of its children changes, it re-announces CanConfirmAdd, so the confirm
 * action follows Model.IsValid. When the address data type changes, it enables word-count input
 * only for strings and clamps IntegerNumber and DecimalNumber to the digit limits of the chosen
 * type. Handlers are attached in OnViewLoaded and detached in OnViewClosed, so they are active
 * only while the view exists.
 */
namespace FenviDor.HMI
{
    using System.ComponentModel;
    using Csla.Core;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Models;
    using FenviDor.Models;
    using FenviDor.Models.HMI;
    using FenviDor.View;
    using ICSharpCode.Core;

    /// <summary>
    /// 监视地址新增选项界面
    /// </summary>
    public class MonitoringRegisterDetailViewModel : ScreenBase<MonitoringRegister>
    {
        #region 构造方法

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="model"></param>
        public MonitoringRegisterDetailViewModel(MonitoringRegister model)
            : base(model)
        {
            DisplayName = StringParser.Parse("${res:添加监视地址}");
        }

        #endregion

        #region 公开方法
        /// <summary>
        /// 创建界面
        /// </summary>
        /// <returns></returns>
        protected override object CreateView()
        {
            return new MonitoringRegisterDetailView();
        }

        /// <summary>
        /// 界面加载完成
        /// </summary>
        /// <param name="view"></param>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            this.Window.ResizeMode = System.Windows.ResizeMode.NoResize;

            Model.PropertyChanged += Model_PropertyChanged;
            Model.ChildChanged += Model_ChildChanged;
            Model.Address.PropertyChanged += Address_PropertyChanged;
        }

        /// <summary>
        /// 界面关闭完成
        /// </summary>
        protected override void OnViewClosed()
        {
            // Detaches the same three handlers attached at load, so the model no longer holds
            // references to this closed view model through them.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.ChildChanged -= Model_ChildChanged;
            Model.Address.PropertyChanged -= Address_PropertyChanged;
            base.OnViewClosed();
        }

        #endregion

        #region 私有方法
        /// <summary>
        /// Model属性改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Model_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // Child edits, such as changes to the address, can change the model's validity, so the
            // UI is told to re-read the guard property.
            NotifyOfPropertyChange(() => this.CanConfirmAdd);
        }
        /// <summary>
        /// Model属性改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => this.CanConfirmAdd);
        }

        /// <summary>
        /// 地址属性改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Address_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of data type triggers the adjustments below; other address edits are
            // ignored here.
            if (e.PropertyName == AddressInfo.DataTypeProperty.Name)
            {
                // Word count is editable only for the String type and is locked for every other
                // type.
                Model.Address.WordCountIsEnabled = Model.Address.DataType == DataType.String;

                // The first pass raises the integer digit count to at least 1. For 32-bit types it
                // is set to 1 whenever it is below 1. For 8- and 16-bit types this happens only
                // when integer plus decimal digits total less than 1, so 0 integer digits with 2
                // decimal digits is kept.
                switch (Model.Address.DataType)
                {
                    case DataType.BINARY_32:
                    case DataType.SIGNED_32:
                    case DataType.BINARY_32_INVERSE:
                    case DataType.SIGNED_32_INVERSE:
                        Model.IntegerNumber = Model.IntegerNumber < 1 ? 1 : Model.IntegerNumber;
                        break;
                    case DataType.BINARY_8:
                    case DataType.SIGNED_8:
                    case DataType.BINARY_16:
                    case DataType.SIGNED_16:
                    case DataType.UNSIGNED_16:
                    case DataType.UNSIGNED_16_VALUE:
                        Model.IntegerNumber = Model.IntegerNumber + Model.DecimalNumber < 1 ? 1 : Model.IntegerNumber;
                        break;
                    default:
                        break;
                }

                // The second pass caps digits per type, and for 8- and 16-bit types it then cuts
                // the decimal count so the total fits. For example, BINARY_16 with 12 integer and
                // 3 decimal digits becomes 10 and 0, and BINARY_8 with 3 and 4 becomes 3 and 2.
                // String and any unlisted types are left unchanged.
                switch (Model.Address.DataType)
                {
                    case DataType.String:
                        break;
                    case DataType.BINARY_32:
                    case DataType.SIGNED_32_INVERSE:
                        Model.IntegerNumber = Model.IntegerNumber > 4 ? 4 : Model.IntegerNumber;
                        break;
                    case DataType.SIGNED_32:
                    case DataType.BINARY_32_INVERSE:
                        Model.IntegerNumber = Model.IntegerNumber > 8 ? 8 : Model.IntegerNumber;
                        break;
                    case DataType.BINARY_16:
                    case DataType.SIGNED_16:
                    case DataType.UNSIGNED_16:
                    case DataType.UNSIGNED_16_VALUE:
                        Model.IntegerNumber = Model.IntegerNumber > 10 ? 10 : Model.IntegerNumber;
                        Model.DecimalNumber = (Model.IntegerNumber + Model.DecimalNumber) > 10 ? 10 - Model.IntegerNumber : Model.DecimalNumber;
                        break;
                    case DataType.BINARY_8:
                    case DataType.SIGNED_8:
                        Model.IntegerNumber = Model.IntegerNumber > 5 ? 5 : Model.IntegerNumber;
                        Model.DecimalNumber = (Model.IntegerNumber + Model.DecimalNumber) > 5 ? 5 - Model.IntegerNumber : Model.DecimalNumber;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 确认更改
        /// </summary>
        public void ConfirmAdd()
        {
            // Closes the dialog with a true result, which the caller can treat as confirmation.
            TryClose(true);
        }

        /// <summary>
        /// 是否可以确认提交地址数据
        /// </summary>
        /// <returns></returns>
        public bool CanConfirmAdd
        {
            get
            {
                // Pairs with ConfirmAdd by name under the Caliburn.Micro guard convention, so
                // confirming is possible only while the model passes its validation rules.
                return Model.IsValid;
            }
        }
        #endregion
        
    }
}
