/*
 * Models the user-rights browser component as a whole: table drawing, the list properties, the
 * query properties and conditional display settings, plus the shared component data handled by the
 * base class. Load builds each part only when the DTO carries it, leaving absent parts null, and
 * then lets the base class load. Save mirrors this: it creates any missing sub-DTO before each
 * part saves into it, then calls the base save and returns the same DTO. The graphic type is
 * fixed, and the position is read from the display settings.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.UserRightsBrowserPart;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Window;
using FenviDor.Rules;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.QueryProperty;

namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart
{
    [Serializable]
    public class UserRightsBrowserModel
        :ComponentBaseModel,
         IUserRightsBrowserModel
    {
        /// <summary>
        /// Fixed to the user-rights browser type for every instance.
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.UserRightsBrowser; }
        }

        /// <summary>
        /// DisplaySettings must be set before Position is read, because the getter goes straight
        /// through it; after loading a DTO without display settings it is null.
        /// </summary>
        public override IGraphicPosition Position
        {
            get { return DisplaySettings.Position; }
        }

        public TableDrawingModel TableDrawing { get; set; }

        public UserRightsNormalPropertyModel UserRightsNormalPropertyInfo { get; set; }

        public UserRightQueryPropertyModel UserRightQueryPropertyInfo { get; set; }

        public DisplaySettingsWithConditionModel DisplaySettings { get; set; }

        /// <summary>
        /// The explicit interface members hand out the concrete parts as their interfaces, so
        /// callers holding IUserRightsBrowserModel see the same objects.
        /// </summary>
        IUserRightQueryPropertyModel IUserRightsBrowserModel.UserRightQueryPropertyInfo
        {
            get { return UserRightQueryPropertyInfo; }
        }

        IDisplaySettingsWithConditionModel IUserRightsBrowserModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        IUserRightsNormalPropertyModel IUserRightsBrowserModel.UserRightsNormalPropertyInfo
        {
            get { return UserRightsNormalPropertyInfo; }
        }
        
        [NotNull]
        public static UserRightsBrowserModel Load(
            [NotNull] UserRightsBrowserInfoDto userRightsBrowserInfoDto)
        {
            if (userRightsBrowserInfoDto == null)
            {
                throw new ArgumentNullException("userRightsBrowserInfoDto");
            }

            var model = new UserRightsBrowserModel();
            model.LoadCore(userRightsBrowserInfoDto);
            return model;
        }

        /// <summary>
        /// Each part is loaded only if present; a DTO without a part leaves the matching property
        /// null, and Save later skips it.
        /// </summary>
        private void LoadCore(UserRightsBrowserInfoDto userRightsBrowserInfoDto)
        {
            if (userRightsBrowserInfoDto.TableDrawing != null)
            {
                TableDrawing = TableDrawingModel.Load(userRightsBrowserInfoDto.TableDrawing);
            }

            if (userRightsBrowserInfoDto.UserRightsNormalPropertyInfo != null)
            {
                // The version upgrades of the list properties happen inside this Load, on the
                // DTO's own sub-object.
                UserRightsNormalPropertyInfo = UserRightsNormalPropertyModel.Load(
                    userRightsBrowserInfoDto.UserRightsNormalPropertyInfo);
            }

            if (userRightsBrowserInfoDto.UserRightQueryPropertyInfo != null)
            {
                UserRightQueryPropertyInfo = UserRightQueryPropertyModel.Load(
                    userRightsBrowserInfoDto.UserRightQueryPropertyInfo);
            }

            if (userRightsBrowserInfoDto.DisplaySettings != null)
            {
                DisplaySettings = DisplaySettingsWithConditionModel.Load(
                    userRightsBrowserInfoDto.DisplaySettings, false);
            }

            // The base class loads its own data after all parts are set.
            base.LoadCore(userRightsBrowserInfoDto);
        }

        public UserRightsBrowserInfoDto Save(
            [NotNull] UserRightsBrowserInfoDto userRightsBrowserInfoDto)
        {
            if (userRightsBrowserInfoDto == null)
            {
                throw new ArgumentNullException("userRightsBrowserInfoDto");
            }

            // Each part follows the same rule: reuse the DTO's sub-object if it exists, create it
            // if not, then let the part save into it. A null part leaves the DTO's sub-object
            // untouched.
            if (TableDrawing != null)
            {
                if (userRightsBrowserInfoDto.TableDrawing == null)
                {
                    userRightsBrowserInfoDto.TableDrawing = new TableDrawingInfoDto();
                }
                TableDrawing.Save(userRightsBrowserInfoDto.TableDrawing);
            }

            if (UserRightsNormalPropertyInfo != null)
            {
                if (userRightsBrowserInfoDto.UserRightsNormalPropertyInfo == null)
                {
                    userRightsBrowserInfoDto.UserRightsNormalPropertyInfo =
                        new UserRightsNormalPropertyInfoDto();
                }
                // This save also stamps the list properties' DTO as version 3.
                UserRightsNormalPropertyInfo.Save(userRightsBrowserInfoDto.UserRightsNormalPropertyInfo);
            }

            if (UserRightQueryPropertyInfo != null)
            {
                if (userRightsBrowserInfoDto.UserRightQueryPropertyInfo == null)
                {
                    userRightsBrowserInfoDto.UserRightQueryPropertyInfo =
                        new UserRightQueryPropertyInfoDto();
                }
                UserRightQueryPropertyInfo.Save(userRightsBrowserInfoDto.UserRightQueryPropertyInfo);
            }

            if (DisplaySettings != null)
            {
                if (userRightsBrowserInfoDto.DisplaySettings == null)
                {
                    userRightsBrowserInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(userRightsBrowserInfoDto.DisplaySettings);
            }

            // Base data is written after all parts.
            base.Save(userRightsBrowserInfoDto);

            // Returns the DTO passed in, not a copy.
            return userRightsBrowserInfoDto;
        }
    }
}
