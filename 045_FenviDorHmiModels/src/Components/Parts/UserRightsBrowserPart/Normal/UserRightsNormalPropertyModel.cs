/*
 * Holds the general settings of the user-rights list and converts them to and from
 * UserRightsNormalPropertyInfoDto. Load creates a model, and LoadCore first upgrades the DTO in
 * place according to its Version. It then copies every field, turning the font dictionaries, the
 * item list and the browse mode into model objects. Save writes the settings back into a given DTO
 * and stamps it as version 3. The explicit interface members expose the items and the browse mode
 * as read-only interface types.
 */
using Torvoto.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Csla;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;
using FenviDor.Components.Common.BrowseMode;
using FenviDor.Hmi.Components.Common.BrowserMode;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Components.Parts.UserRightsBrowserPart;

namespace FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal
{
    [Serializable]
    public class UserRightsNormalPropertyModel : ModelBaseModel, IUserRightsNormalPropertyModel
    {

        #region general property

        /// <summary>
        /// Id of the window that must exist as a basic window when UseViewDetailInfo is on; the
        /// checker tests it.
        /// </summary>
        public Guid Window { get; set; }

        /// <summary>
        /// This property, UseTouchGesture and ScrollBarWidth are read from the DTO on load, and
        /// before version 2 they seed BrowseMode; Save writes BrowseMode but not these three.
        /// </summary>
        public bool UseScrollBar { get; set; }

        public bool UseTouchGesture { get; set; }

        public int ScrollBarWidth { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public bool ShowTitle { get; set; }

        /// <summary>
        /// 标签
        /// </summary>
        public bool UseLabel { get; set; }

        public bool IsListFontSameAsTitle { get; set; }

        /// <summary>
        /// Both font dictionaries stay null when the DTO has none, and Save then leaves the DTO's
        /// collections untouched.
        /// </summary>
        public Dictionary<int, FontModel> TableFontCollection { get; set; }

        public Dictionary<int, FontModel> TitleFontCollection { get; set; }

        public int DisplayLanguage { get; set; }

        public ContentOverflowAction ContentOverflowAction { get; set; }

        public int ContentOverflowScrollStep { get; set; }

        public int ContentOverflowScrollSpeed { get; set; }

        public int RowSpacing { get; set; }

        public int ColumnSpacing { get; set; }

        /// <summary>
        /// When true, the window setting is checked and locatable; when false, the checker and the
        /// location manager both ignore it.
        /// </summary>
        public bool UseViewDetailInfo { get; set; }

        public MouseActionTypes MouseActionType { get; set; }

        /// <summary>
        /// Null when the DTO holds no items; the checker skips a null list.
        /// </summary>
        public List<UserRightsItemModel> UserRightsItems { get; set; }

        public string PageNavigation { get; set; }

        public BrowseModeData BrowseMode { get; set; }


        /// <summary>
        /// Returns the same list instance through the interface as a sequence of item interfaces,
        /// without copying.
        /// </summary>
        IEnumerable<IUserRightsItemModel> IUserRightsNormalPropertyModel.UserRightsItems
        {
            get { return this.UserRightsItems; }
        }
        IBrowseMode IUserRightsNormalPropertyModel.BrowseMode
        {
            get { return this.BrowseMode; }
        }

        #endregion

        #region Load
        [NotNull]
        public static UserRightsNormalPropertyModel Load([NotNull] UserRightsNormalPropertyInfoDto userRightsNormalPropertyInfoDto)
        {
            if (userRightsNormalPropertyInfoDto == null) { throw new ArgumentNullException("userRightsNormalPropertyInfoDto"); }

            var model = new UserRightsNormalPropertyModel();

            model.LoadCore(userRightsNormalPropertyInfoDto);

            return model;
        }

        private void LoadCore(UserRightsNormalPropertyInfoDto userRightsNormalPropertyInfoDto)
        {
            // The upgrade steps run in order, and each edits the DTO the caller passed in. A
            // version 0 DTO gets a scroll bar width of 20; that width, UseScrollBar and
            // UseTouchGesture then fill a new BrowseMode; finally its check box is turned off. A
            // version 2 DTO runs only the last step.
            if (userRightsNormalPropertyInfoDto.Version < 1)
            {
                userRightsNormalPropertyInfoDto.ScrollBarWidth = 20;
            }

            if (userRightsNormalPropertyInfoDto.Version < 2)
            {
                userRightsNormalPropertyInfoDto.BrowseMode = new BrowseModeDto()
                {
                    UseScrollBar = userRightsNormalPropertyInfoDto.UseScrollBar,

                    ScrollBarWidth = userRightsNormalPropertyInfoDto.ScrollBarWidth,

                    UseSlidingScreen = userRightsNormalPropertyInfoDto.UseTouchGesture
                };
            }

            if (userRightsNormalPropertyInfoDto.Version < 3)
            {
                // The null-conditional test lets a DTO without a browse mode pass this step
                // unchanged.
                if (userRightsNormalPropertyInfoDto.BrowseMode?.ShowCheckBox == true)
                {
                    userRightsNormalPropertyInfoDto.BrowseMode.ShowCheckBox = false;
                }
            }


            this.Window = userRightsNormalPropertyInfoDto.Window;

            this.UseScrollBar = userRightsNormalPropertyInfoDto.UseScrollBar;
            this.UseTouchGesture = userRightsNormalPropertyInfoDto.UseTouchGesture;

            this.ShowTitle = userRightsNormalPropertyInfoDto.ShowTitle;
            this.UseLabel = userRightsNormalPropertyInfoDto.UseLabel;

            this.IsListFontSameAsTitle = userRightsNormalPropertyInfoDto.IsListFontSameAsTitle;

            if (userRightsNormalPropertyInfoDto.TitleFontCollection != null)
            {
                // Each FontInfoDto becomes a FontModel under the same key.
                TitleFontCollection = userRightsNormalPropertyInfoDto.TitleFontCollection
                    .ToDictionary<KeyValuePair<int, FontInfoDto>, int, FontModel>(t => t.Key, t => FontModel.Load(t.Value));
            }

            if (userRightsNormalPropertyInfoDto.TableFontCollection != null)
            {
                TableFontCollection = userRightsNormalPropertyInfoDto.TableFontCollection
                    .ToDictionary<KeyValuePair<int, FontInfoDto>, int, FontModel>(t => t.Key, t => FontModel.Load(t.Value));
            }

            this.DisplayLanguage = userRightsNormalPropertyInfoDto.DisplayLanguage;

            // Mapped from the DTO form with FromDto.
            this.ContentOverflowAction = userRightsNormalPropertyInfoDto.ContentOverflowAction.FromDto();
            this.ContentOverflowScrollStep = userRightsNormalPropertyInfoDto.ContentOverflowScrollStep;
            this.ContentOverflowScrollSpeed = userRightsNormalPropertyInfoDto.ContentOverflowScrollSpeed;

            this.RowSpacing = userRightsNormalPropertyInfoDto.RowSpacing;
            this.ColumnSpacing = userRightsNormalPropertyInfoDto.ColumnSpacing;

            this.UseViewDetailInfo = userRightsNormalPropertyInfoDto.UseViewDetailInfo;
            this.MouseActionType = userRightsNormalPropertyInfoDto.MouseActionType.FromDto();

            if (userRightsNormalPropertyInfoDto.UserRightsItems != null)
            {
                // Each item DTO becomes a model through UserRightsItemModel.Load, keeping the
                // order.
                this.UserRightsItems = userRightsNormalPropertyInfoDto.UserRightsItems
                    .Select(UserRightsItemModel.Load).ToList();
            }

            this.PageNavigation = userRightsNormalPropertyInfoDto.PageNavigation;

            this.ScrollBarWidth = userRightsNormalPropertyInfoDto.ScrollBarWidth;

            // BrowseMode is rebuilt on every load from whatever the DTO holds after the upgrade
            // steps.
            this.BrowseMode = new BrowseModeData(userRightsNormalPropertyInfoDto.BrowseMode);
        }

        #endregion

        #region Save
        /// <summary>
        /// For the font collections, the items and the browse mode, a null in the model leaves the
        /// DTO's matching field as it was instead of clearing it.
        /// </summary>
        public void Save(UserRightsNormalPropertyInfoDto userRightsNormalPropertyInfoDto)
        {
            if (userRightsNormalPropertyInfoDto == null) { throw new ArgumentNullException("userRightsNormalPropertyInfoDto"); }

            userRightsNormalPropertyInfoDto.Window = this.Window;

            userRightsNormalPropertyInfoDto.ShowTitle = this.ShowTitle;
            userRightsNormalPropertyInfoDto.UseLabel = this.UseLabel;

            userRightsNormalPropertyInfoDto.IsListFontSameAsTitle = this.IsListFontSameAsTitle;

            if (this.TitleFontCollection != null)
            {
                userRightsNormalPropertyInfoDto.TitleFontCollection = this.TitleFontCollection
                    .ToDictionary(t => t.Key, t => t.Value.Save());
            }

            if (this.TableFontCollection != null)
            {
                userRightsNormalPropertyInfoDto.TableFontCollection = this.TableFontCollection
                    .ToDictionary(t => t.Key, t => t.Value.Save());
            }

            userRightsNormalPropertyInfoDto.DisplayLanguage = this.DisplayLanguage;

            userRightsNormalPropertyInfoDto.ContentOverflowAction = this.ContentOverflowAction.ToDto();
            userRightsNormalPropertyInfoDto.ContentOverflowScrollStep = this.ContentOverflowScrollStep;
            userRightsNormalPropertyInfoDto.ContentOverflowScrollSpeed = this.ContentOverflowScrollSpeed;

            userRightsNormalPropertyInfoDto.RowSpacing = this.RowSpacing;
            userRightsNormalPropertyInfoDto.ColumnSpacing = this.ColumnSpacing;

            userRightsNormalPropertyInfoDto.UseViewDetailInfo = this.UseViewDetailInfo;

            userRightsNormalPropertyInfoDto.MouseActionType = this.MouseActionType.ToDto();

            if (this.UserRightsItems != null)
            {
                // Each item saves into a fresh UserRightsItemDto, so the DTO's old item list is
                // replaced, not merged.
                userRightsNormalPropertyInfoDto.UserRightsItems =
                                            this.UserRightsItems.Select(t =>
                                                    {
                                                        var dto = new UserRightsItemDto();
                                                        t.Save(dto);
                                                        return dto;
                                                    }).ToList();
            }

            userRightsNormalPropertyInfoDto.PageNavigation = this.PageNavigation;

            if (this.BrowseMode != null)
            {
                if (userRightsNormalPropertyInfoDto.BrowseMode == null)
                {
                    userRightsNormalPropertyInfoDto.BrowseMode = new BrowseModeDto();
                }
                // The result of SaveTo becomes the DTO's browse mode object.
                userRightsNormalPropertyInfoDto.BrowseMode = this.BrowseMode.SaveTo();
            }


            // Must match the highest upgrade step in LoadCore. A lower number would rerun steps on
            // the next load; stamping 2, for example, would turn ShowCheckBox off every time.
            userRightsNormalPropertyInfoDto.Version = 3;
        }

        #endregion
    }
}
