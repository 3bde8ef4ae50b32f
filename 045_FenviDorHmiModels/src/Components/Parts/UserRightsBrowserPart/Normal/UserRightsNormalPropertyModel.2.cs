/*
 * Holds the normal settings of a user rights browser part: label, detail-view window, icon and the
 * list of rights items. Load builds a model from a DTO, loading each item and the optional window
 * through their own Load methods. Save writes everything back into a given DTO or into a new one.
 * The item list is rebuilt on both sides, so its order is kept, and on save the DTO's previous
 * items are discarded.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;
using FenviDor.Hmi.Models.Window;

namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal
{
    [Serializable]
    public class UserRightsNormalPropertyModel
        :ModelBaseModel,
         IUserRightsNormalPropertyModel
    {
        public List<UserRightsItemModel> UserRightsItems { get; set; }

        public bool UseLabel { get; set; }

        public string Label { get; set; }

        public bool UseViewDetailInfo { get; set; }

        public WindowModel Window { get; set; }

        public bool HaveIcon { get; set; }

        public string IconPath { get; set; }

        /// <summary>
        /// The explicit interface implementation returns the concrete item list itself as a
        /// sequence of item interfaces, without copying it.
        /// </summary>
        IEnumerable<IUserRightsItemModel> IUserRightsNormalPropertyModel.UserRightsItems
        {
            get { return UserRightsItems; }
        }

        [NotNull]
        public static UserRightsNormalPropertyModel Load(
            UserRightsNormalPropertyInfoDto userRightsNormalPropertyInfoDto)
        {
            if (userRightsNormalPropertyInfoDto == null)
            {
                throw new ArgumentNullException("userRightsNormalPropertyInfoDto");
            }

            var model = new UserRightsNormalPropertyModel();
            model.LoadCore(userRightsNormalPropertyInfoDto);
            return model;
        }

        private void LoadCore(UserRightsNormalPropertyInfoDto userRightsNormalPropertyInfoDto)
        {
            UseLabel = userRightsNormalPropertyInfoDto.UseLabel;
            Label = userRightsNormalPropertyInfoDto.Label;

            UseViewDetailInfo = userRightsNormalPropertyInfoDto.UseViewDetailInfo;

            HaveIcon = userRightsNormalPropertyInfoDto.HaveIcon;
            IconPath = userRightsNormalPropertyInfoDto.IconPath;

            UserRightsItems = new List<UserRightsItemModel>();
            // A null item list in the DTO makes the foreach throw; an empty list gives a model
            // with no items.
            foreach (var item in userRightsNormalPropertyInfoDto.UserRightsItems)
            {
                UserRightsItems.Add(UserRightsItemModel.Load(item));
            }

            // A missing window leaves Window null, so the model has no window settings rather than
            // defaults.
            if (userRightsNormalPropertyInfoDto.Window != null)
            {
                Window = WindowModel.Load(userRightsNormalPropertyInfoDto.Window);
            }
        }

        public void Save(
            [NotNull] UserRightsNormalPropertyInfoDto userRightsNormalPropertyInfoDto)
        {
            if (userRightsNormalPropertyInfoDto == null)
            {
                throw new ArgumentNullException("userRightsNormalPropertyInfoDto");
            }

            userRightsNormalPropertyInfoDto.UseLabel = UseLabel;
            userRightsNormalPropertyInfoDto.Label = Label;

            userRightsNormalPropertyInfoDto.UseViewDetailInfo = UseViewDetailInfo;

            userRightsNormalPropertyInfoDto.HaveIcon = HaveIcon;
            userRightsNormalPropertyInfoDto.IconPath = IconPath;

            // Clearing first makes the DTO's item list match the model's. Example: a DTO holding
            // three old items, saved from a model with two, ends with those two.
            userRightsNormalPropertyInfoDto.UserRightsItems.Clear();
            foreach (var item in UserRightsItems)
            {
                userRightsNormalPropertyInfoDto.UserRightsItems.Add(item.Save());
            }

            if (Window != null)
            {
                // Creates the DTO window on demand so Window.Save always has a target. When the
                // model has no window, the DTO's existing window is left as it is.
                if (userRightsNormalPropertyInfoDto.Window == null)
                {
                    userRightsNormalPropertyInfoDto.Window = new WindowModelInfoDto();
                }
                Window.Save(userRightsNormalPropertyInfoDto.Window);
            }
        }

        /// <summary>
        /// Fills a fresh DTO, so its Window is set only when the model has one.
        /// </summary>
        public UserRightsNormalPropertyInfoDto Save()
        {
            var userRightsNormalPropertyInfoDto = new UserRightsNormalPropertyInfoDto();
            Save(userRightsNormalPropertyInfoDto);
            return userRightsNormalPropertyInfoDto;
        }
    }
}
