/*
 * Holds browse-mode display settings as CSLA managed properties: a display format code, a
 * click-to-edit flag and two color strings. Because it derives from ReversableBusinessBase,
 * changes made inside a Transaction can be undone. The constructor fills the settings from a
 * ShowModelDataDto, and SaveTo writes them into a new one.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.BrowseMode;
using FenviDor.Hmi.Models.Common;

namespace FenviDor.Hmi.Models.Components.Common.BrowserMode
{
    [Serializable]
    public class ShowModelData : ReversableBusinessBase<ShowModelData>
    {
        public int DisplayFormat
        {
            get { return GetProperty(displayFormatProperty); }
            set { SetProperty(displayFormatProperty, value); }
        }

        public bool ClickEdit
        {
            get { return GetProperty(clickEditProperty); }
            set { SetProperty(clickEditProperty, value); }
        }

        public string CellFocusColor
        {
            get { return GetProperty(cellFocusColorProperty); }
            set { SetProperty(cellFocusColorProperty, value); }
        }

        public string CharacterFocusColor
        {
            get { return GetProperty(characterFocusColorColorProperty); }
            set { SetProperty(characterFocusColorColorProperty, value); }
        }

        /// <summary>
        /// Each PropertyInfo is registered with CSLA from the matching property expression. The
        /// getters and setters above read and write through these fields.
        /// </summary>
        public static readonly PropertyInfo<int> displayFormatProperty = RegisterProperty<int>(c => c.DisplayFormat);
        public static readonly PropertyInfo<bool> clickEditProperty = RegisterProperty<bool>(c => c.ClickEdit);
        public static readonly PropertyInfo<string> cellFocusColorProperty = RegisterProperty<string>(c => c.CellFocusColor);
        public static readonly PropertyInfo<string> characterFocusColorColorProperty = RegisterProperty<string>(c => c.CharacterFocusColor);

        public ShowModelData([NotNull] ShowModelDataDto dto)
        {
            // A null DTO is replaced with defaults: Table format, click edit off, and the same two
            // color strings used below when a color is missing.
            if (dto == null)
            {
                dto = new ShowModelDataDto()
                {
                    DisplayFormat = (int) ShowModelDataDisplayStyle.Table,
                    ClickEdit = false,
                    CellFocusColor = "#FF000000",
                    CharacterFocusColor = "#FFFFFFFF"
                };
            }
            // BypassPropertyChecks lets the initial values be set without CSLA's property
            // authorization and rule checks.
            using (BypassPropertyChecks)
            {
                DisplayFormat = dto.DisplayFormat;
                ClickEdit = dto.ClickEdit;
                // A null color falls back to its default, while DisplayFormat and ClickEdit are
                // copied as they are.
                CellFocusColor = dto.CellFocusColor == null ? "#FF000000" : dto.CellFocusColor;
                CharacterFocusColor = dto.CharacterFocusColor == null ? "#FFFFFFFF" : dto.CharacterFocusColor;
            }
        }

        public ShowModelDataDto SaveTo()
        {
            return new ShowModelDataDto()
            {
                DisplayFormat = DisplayFormat,
                ClickEdit = ClickEdit,
                CellFocusColor = CellFocusColor,
                CharacterFocusColor = CharacterFocusColor
            };
        }
    }
}
