/*
 * A conductor for the user-rights browser. It builds four child screens from parts of its model,
 * applies the normal-property page when OK is pressed, and maps location frames to child screens
 * by their position.
 */
using Csla;
using Csla.Core;
using Torvoto;
using Torvoto.Obdetor.Commons;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
using FenviDor.Locating;
using Caliburn.Micro;
using ICSharpCode.Core;


namespace FenviDor.Components.Parts.UserRightsBrowserPart
{
    [ImmutableKey("UserRightsBrowserView")]
    public class UserRightsBrowserViewModel : FenviDor.Components.ComponentConductorBase<UserRightsBrowserInfo>
    {


        private readonly UserRightNormalPropertyViewModel _normalVM;

        private readonly TableDrawingViewModel tableDrawingViewModel;

        /// <summary>
        /// The item order is fixed: 0 is normal properties, 1 is table drawing, 2 is query
        /// properties and 3 is display settings. LocateItem indexes by these positions, so
        /// inserting or reordering children changes which screen a frame finds.
        /// </summary>
        public UserRightsBrowserViewModel(UserRightsBrowserInfo item)
            : base(item)
        {
            _normalVM = new UserRightNormalPropertyViewModel(Model.UserRightsNormalPropertyInfo);
            Items.Add(_normalVM);

            tableDrawingViewModel = new TableDrawingViewModel(Model.TableDrawing, false, false);
            Items.Add(tableDrawingViewModel);
            tableDrawingViewModel.IsVisible = true;

            Items.Add(new UserRightQueryPropertyViewModel(Model.UserRightQueryPropertyInfo));

            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false));
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.UserRightsBrowserPart.BrowserTitle}");
        }

        public override void OK()
        {
            // This is applied before base.OK, so the normal page's result reaches the model before
            // the base OK logic runs.
            _normalVM.ApplyResualt();
            base.OK();
        }

        protected override object LocateItem(FenviDor.Locating.TabItemLocationFrame locationFrame)
        {
            if (locationFrame == UserRightsBrowserLocationTable.UserRightsNormalPropertyInfo)
            {
                return Items[0];
            }
            if (locationFrame == UserRightsBrowserLocationTable.QueryProperty)
            {
                return Items[2];
            }
            if (locationFrame == UserRightsBrowserLocationTable.DisplaySettings)
            {
                return Items[3];
            }
            // The table drawing screen at index 1 has no frame here. Frames other than these three
            // fall through to the base lookup.
            return base.LocateItem(locationFrame);
        }
    }
}
