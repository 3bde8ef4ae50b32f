/*
 * Holds the editable settings of one user rights item and copies them to and from its transfer
 * object. Load creates a model and fills it from a DTO; Save writes the same fields back,
 * converting the rights type with FromDto and ToDto. All other fields are assigned directly, so
 * the title description dictionary is shared by reference between model and DTO rather than
 * copied.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using System.Windows;
using Csla;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Components.Parts.UserRightsBrowserPart;

namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item
{
    [Serializable]
    public class UserRightsItemModel : ModelBaseModel, IUserRightsItemModel
    {
        #region 公共属性
        public bool IsUse { get; set; }

        public int DefaultIndex { get; set; }

        public string Language { get; set; }

        public string LanguageName { get; set; }

        public Dictionary<int, string> TitleDescribeCollection { get; set; }

        /// <summary>
        /// Id of the text library entry for the title; the checker and the location manager only
        /// consult it when IsUse is true.
        /// </summary>
        public Guid TitleDescriptionId { get; set; }

        public UserRightsTypes UserRightsType { get; set; }

        public string DefaultString { get; set; }

        #endregion

        #region Load
        [NotNull]
        public static UserRightsItemModel Load([NotNull]UserRightsItemDto userRightsItemDto)
        {
            if (userRightsItemDto == null) { throw new ArgumentNullException("userRightsItemDto"); }

            var model = new UserRightsItemModel();

            model.LoadCore(userRightsItemDto);

            return model;
        }

        private void LoadCore(UserRightsItemDto userRightsItemDto)
        {
            this.IsUse = userRightsItemDto.IsUse;

            this.DefaultIndex = userRightsItemDto.DefaultIndex;

            this.Language = userRightsItemDto.Language;
            this.LanguageName = userRightsItemDto.LanguageName;

            // The dictionary reference is taken as is, so later changes made through either object
            // are visible through the other.
            this.TitleDescribeCollection = userRightsItemDto.TitleDescribeCollection;
            this.TitleDescriptionId = userRightsItemDto.TitleDescriptionId;

            this.UserRightsType = userRightsItemDto.UserRightsType.FromDto();

            this.DefaultString = userRightsItemDto.DefaultString;
        }

        #endregion

        #region Save
        public void Save(UserRightsItemDto userRightsItemDto)
        {
            // Throws before any field is written, so a null target is never partly filled.
            if (userRightsItemDto == null) { throw new ArgumentNullException("userRightsItemDto"); }

            userRightsItemDto.IsUse = this.IsUse;

            userRightsItemDto.DefaultIndex = this.DefaultIndex;

            userRightsItemDto.Language = this.Language;
            userRightsItemDto.LanguageName = this.LanguageName;

            userRightsItemDto.TitleDescribeCollection = this.TitleDescribeCollection;
            userRightsItemDto.TitleDescriptionId = this.TitleDescriptionId;

            userRightsItemDto.UserRightsType = this.UserRightsType.ToDto();

            userRightsItemDto.DefaultString = this.DefaultString;
        }

        #endregion
    }
}
