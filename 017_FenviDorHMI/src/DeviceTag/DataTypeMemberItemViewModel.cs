/*
 * Dialog view model for one data type member. On initialization it copies the member's fields into
 * Record, which the dialog edits instead of the member itself. It also fills DataTypes with the
 * names a member can use: the device's predefined types, followed by every category.type.member
 * path in the device's data type tree. OK and Cancel close the dialog with true or false, which
 * the caller's ShowDialog receives.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.DeviceTag;
using FenviDor.Hmi.Models.DeviceTag;
using FenviDor.Hmi.Project;
using FenviDor.View;

namespace FenviDor.Hmi.DeviceTag
{
    public class DataTypeMemberItemViewModel : ScreenWithModel<DataTypeMemberInfo>
    {
        private readonly IStringParser _stringParser;
        private readonly IHmiProject _project;
        private ObservableCollection<DataTypeMemberData> _dataTypes;
        /// <summary>
        /// Working copy of the member's values. It stays null when no Model is set.
        /// </summary>
        public DataTypeMemberDataDto Record { get; set; }
        public ObservableCollection<DataTypeMemberData> DataTypes
        {
            get { return _dataTypes; }
            set
            {
                if (Equals(value, _dataTypes))
                {
                    return;
                }
                _dataTypes = value;
                NotifyOfPropertyChange(() => DataTypes);
            }
        }

        public DataTypeMemberItemViewModel([NotNull] IStringParser stringParser, [NotNull] IHmiProject project)
        {
            if (stringParser == null)
            {
                throw new System.ArgumentNullException(nameof(stringParser));
            }

            if (project == null)
            {
                throw new System.ArgumentNullException(nameof(project));
            }

            _stringParser = stringParser;
            _project = project;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Without a model there is nothing to copy or look up, so Record and DataTypes stay
            // null.
            if (Model == null)
            {
                return;
            }
            Record = new DataTypeMemberDataDto
            {
                Name = Model.Name,
                DataType = Model.DataType,
                Description = Model.Description,
            };
            DisplayName = _stringParser.Parse("${res:数据类型}");
            DataTypes = new ObservableCollection<DataTypeMemberData>();
            // Walks up from the member through the member list, the data type, the data type list
            // and the category to the category list. Any other parent chain makes one of these
            // casts throw.
            var item = (DataTypeCategoryInfoList)((DataTypeCategoryInfo)((DataTypeInfoList)((DataTypeInfo)((DataTypeMemberInfoList)Model.Parent).Parent).Parent).Parent).Parent;
            var device = (DeviceTagInfo)item.Parent;
            var systemTypes = _project.Services.DeviceTagLibraryService.GetPreDefinedDataTypesByDeviceId(device.DeviceId);
            foreach (var model in systemTypes)
            {
                DataTypes.Add(new DataTypeMemberData { Name = model.Name });
            }
            foreach (var cate in item)
            {
                foreach (var type in cate.DataTypes)
                {
                    // Skips every member whose name matches the edited one, in all types and
                    // categories and not just its own. For category Motors, type Drive and member
                    // Speed, the entry reads Motors.Drive.Speed.
                    foreach (var memberInfo in type.Members.Where(t=>!t.Name.Equals(Model.Name)))
                    {
                        DataTypes.Add(new DataTypeMemberData { Name = cate.Name + "." + type.Name + "." + memberInfo.Name });
                    }
                }
            }
        }

        public void OK()
        {
            TryClose(true);
        }

        public void Cancel()
        {
            TryClose(false);
        }
    }
}
