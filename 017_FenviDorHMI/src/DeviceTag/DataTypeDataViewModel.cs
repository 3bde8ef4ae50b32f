/*
 * View model for editing one data type's member list. It adds, edits and deletes
 * DataTypeMemberInfo items in Model.Members, and opens each item in a modal
 * DataTypeMemberItemViewModel dialog through the window manager. SelectMemberInfo is the shared
 * state: all three commands act on it. When a dialog does not return true, ShowChildView copies
 * the dialog's Record into SelectMemberInfo rather than into its own argument, so SelectMemberInfo
 * must refer to the shown item before the dialog opens.
 */
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.DeviceTag;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Hmi.Project;
using FenviDor.View;

namespace FenviDor.Hmi.DeviceTag
{
    public sealed class DataTypeDataViewModel : ConductorWithModel<object, DataTypeInfo>, IModelHost
    {
        private readonly IStringParser _stringParser;
        private readonly IHmiProject _project;
        private readonly IWindowManager _windowManager;
        object IModelHost.Model => Model;
        private DataTypeMemberInfo _selectMemberInfo;
        /// <summary>
        /// Current member selection, bound from the view. Assigning the instance that is already
        /// selected raises no change notification.
        /// </summary>
        public DataTypeMemberInfo SelectMemberInfo
        {
            get { return _selectMemberInfo; }
            set
            {
                if (ReferenceEquals(value, _selectMemberInfo))
                {
                    return;
                }
                _selectMemberInfo = value;
                NotifyOfPropertyChange(() => SelectMemberInfo);
            }
        }


        public DataTypeDataViewModel([NotNull] IStringParser stringParser, [NotNull] IHmiProject project, [NotNull] IWindowManager windowManager)
        {
            if (stringParser == null)
            {
                throw new System.ArgumentNullException(nameof(stringParser));
            }

            if (project == null)
            {
                throw new System.ArgumentNullException(nameof(project));
            }

            if (windowManager == null)
            {
                throw new System.ArgumentNullException(nameof(windowManager));
            }

            _stringParser = stringParser;
            _project = project;
            _windowManager = windowManager;
        }

        public void AddDataType()
        {
            // AddNew puts the new member into the list at once. CheckRules then runs its Name and
            // DataType rules, so any broken rules are known before the dialog opens.
            var viewMode = Model.Members.AddNew();
            viewMode.CheckRules();
            SelectMemberInfo = viewMode;
            bool? result = this.ShowChildView(viewMode);
            // Only an explicit true keeps the new member. False, or null when the dialog closes
            // without a result, removes it from the list again.
            if (result == true)
            {
                return;
            }
            Model.Members.Remove(viewMode);
        }

        public void EditDataType()
        {
            //获取选中的焦点数据；
            if (SelectMemberInfo == null)
            {
                return;
            }
            //读取焦点数据------------
            var viewMode = SelectMemberInfo;
            // The dialog result is ignored here, and the member stays in the list whatever the
            // outcome.
            this.ShowChildView(viewMode);
        }

        private bool? ShowChildView(DataTypeMemberInfo model)
        {
            DataTypeMemberItemViewModel vm = new DataTypeMemberItemViewModel(_stringParser, _project)
            {
                Model = model,
            };
            // ShowDialog blocks until the dialog calls TryClose: its OK command yields true and
            // its Cancel command yields false.
            var dialogResult = _windowManager.ShowDialog(vm, settings: WindowManagerSettings.DefaultShowDialogSettings);
            if (dialogResult == true)
            {
                return true;
            }
            SelectMemberInfo.Name = vm.Record.Name;
            SelectMemberInfo.DataType = vm.Record.DataType;
            SelectMemberInfo.Description = vm.Record.Description;
            // Raised explicitly because changing the member's properties does not replace the
            // SelectMemberInfo reference, so the setter would not notify.
            NotifyOfPropertyChange(() => SelectMemberInfo);
            return false;
        }

        public void DeleteDataType()
        {
            //获取选中的焦点数据；

            if (SelectMemberInfo == null)
            {
                return;
            }
            this.Model.Members.Remove(SelectMemberInfo);
        }
    }
}
