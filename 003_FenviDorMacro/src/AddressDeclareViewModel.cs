/*
 * Dialog view model for adding or editing one macro address declaration over a MacroAddressInfo.
 * It offers two confirm commands, OK and OKAndInsert, and the second also needs the caret to
 * accept an address. CanOKAndInsert is re-announced whenever CanOK or CanInsertMacroAddressAtCaret
 * changes, which keeps its enabled state in step. Before confirming, both the bit and word
 * addresses refresh their abbreviations.
 */
using System.ComponentModel;
using Caliburn.Micro;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Services.Fs;
using System.Windows;
using FenviDor.View;

namespace FenviDor.Macro
{
    /// <summary>
    ///地址申明视图模型
    /// </summary>
    public class AddressDeclareViewModel : DialogScreenBase<MacroAddressInfo>
    {
        private bool _canInsertMacroAddressAtCaret;

        public bool CanInsertMacroAddressAtCaret
        {
            get { return _canInsertMacroAddressAtCaret; } 
            private set
            {
                _canInsertMacroAddressAtCaret = value;
                // CanOKAndInsert derives from this flag, so its change is announced too; no notice
                // is raised for this property itself.
                NotifyOfPropertyChange(() => CanOKAndInsert);
            }
        }

        /// <summary>
        /// 地址申明ViewModel的构造器
        /// </summary>
        /// <param name="model">宏地址信息</param>
        /// <param name="isCreate">是否是新建宏地址信息</param>
        /// <param name="canInsertMacroAddressAtCaret">光标处是否可插入宏地址</param>
        public AddressDeclareViewModel(MacroAddressInfo model, bool isCreate, bool canInsertMacroAddressAtCaret)
            : base(model, true, true, true)
        {
            this.CanInsertMacroAddressAtCaret = canInsertMacroAddressAtCaret;
            // The view model subscribes to its own notifications, so a raised CanOK change can be
            // relayed as a CanOKAndInsert change in the handler below.
            this.PropertyChanged += AddressDeclareViewModel_PropertyChanged;
            if (isCreate)
            {
                DisplayName = StringParser.Parse("${res:HMI_Macro_AddAddressStatement}");
            }
            else
            {
                DisplayName = StringParser.Parse("${res:HMI_Macro_EditAddressStatement}");
            }
        }

        public bool InsertNow { get; private set; }

        void AddressDeclareViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CanOK")
            {
                NotifyOfPropertyChange(() => CanOKAndInsert);
            }
        }
        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);
            (((AddressDeclareView)view).Parent as Window).ResizeMode = ResizeMode.NoResize;
        }

        protected override object CreateView()
        {
            return new AddressDeclareView();
        }

        /// <summary>
        /// 更新地址缩写名
        /// </summary>
        public override void OK()
        {
            Model.BitAddress.UpdateAbbreviation();
            Model.WordAddress.UpdateAbbreviation();
            base.OK();
        }
        public void OKAndInsert()
        {
            // This is set before OK runs, so InsertNow already reads true by the time the dialog
            // closes; plain OK leaves it false.
            InsertNow = true;
            OK();
        }

        public bool CanOKAndInsert
        {
            get { return this.CanOK && this.CanInsertMacroAddressAtCaret; }
        }

        public override bool CanOK
        {
            get
            {
                // Only the address matching AddressType has to be valid, so a Bit declaration with
                // an invalid WordAddress can still be confirmed; any other AddressType value
                // disables OK.
                return Model.IsSelfValid
                    &&
                    ((Model.AddressType == AddressType.Bit && Model.BitAddress.IsValid) ||
                     (Model.AddressType == AddressType.Word && Model.WordAddress.IsValid));
            }
        }
    }
}
