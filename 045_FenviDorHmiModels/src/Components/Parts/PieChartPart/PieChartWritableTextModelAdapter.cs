/*
 * Wraps a dictionary of language id to text in objects that implement the read-only text model
 * interfaces. The constructor makes one item per dictionary entry, and all items share the same
 * font model. Callers look up an item by language with TryGetTextModelItem. Position settings are
 * never assigned here, so they keep their default values.
 */
using FenviDor.Hmi.Components.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace FenviDor.Hmi.Models.Components.Parts.PieChartPart
{
    public class PieChartWritableTextModelAdapter : IReadonlyTextModel, IReadonlyTextPosition
    {
        #region Properties

        public List<PieChartWritableTextModelItemAdapter> GraphPropertyItems { get; private set; }

        public TextUsingType UsingType { get; private set; }

        public Guid TextLibraryId { get; private set; }

        public int TextLibraryStatusId { get; private set; }

        /// <summary>
        /// Never assigned, so it is always false.
        /// </summary>
        public bool UsePositionSettingsOfItem { get; private set; }

        public IEnumerable<IReadonlyTextModelItem> Items
        {
            get { return GraphPropertyItems; }
        }


        /// <summary>
        /// Alignment and margin are never assigned in this class and stay at their defaults.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment { get; private set; }

        public VerticalAlignment VerticalAlignment { get; private set; }

        public Thickness Margin { get; private set; }
        #endregion

        #region Constructors

        /// <summary>
        /// A null or empty textDic gives an empty item list rather than an error. Dictionary keys
        /// are unique, so there is at most one item per language id.
        /// </summary>
        public PieChartWritableTextModelAdapter(TextUsingType textUsingType, FontModel fontModel, Guid textLibraryId, int statusId, Dictionary<int, string> textDic)
        {
            UsingType = textUsingType;
            TextLibraryId = textLibraryId;
            TextLibraryStatusId = statusId;
            GraphPropertyItems = new List<PieChartWritableTextModelItemAdapter>();
            if (textDic != null && textDic.Count > 0)
            {
                foreach (var item in textDic.Keys)
                {
                    GraphPropertyItems.Add(new PieChartWritableTextModelItemAdapter
                    {
                        LanguageId = item,
                        Text = textDic[item],
                        Font = fontModel,
                    });
                }
            }
        }
        #endregion

        #region Methods

        public IReadonlyTextModelItem TryGetTextModelItem(int languageId)
        {
            // Returns null when no item has that language id; for example, a textDic of {1: "A"}
            // asked for 2 gives null.
            return GraphPropertyItems.FirstOrDefault(item => item.LanguageId == languageId);
        }

        #endregion
    }

    /// <summary>
    /// A mutable item whose setters serve the writable interfaces, while explicit implementations
    /// give read-only views of the same values.
    /// </summary>
    public class PieChartWritableTextModelItemAdapter : IWritableTextModelItem, IReadonlyTextModelItem, IReadonlyTextPosition, IWritableTextPosition
    {
        #region Properties

        public string Text { get; set; }

        public FenviDor.Hmi.Font.IWritableFont Font { get; set; }

        public int LanguageId { get; set; }

        string IReadonlyTextModelItem.Text { get { return Text; } }
        /// <summary>
        /// The writable font is returned as an IReadonlyFont, which compiles only because
        /// IWritableFont converts to that interface.
        /// </summary>
        FenviDor.Hmi.Font.IReadonlyFont IReadonlyTextModelItem.Font { get { return Font; } }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        public Thickness Margin { get; set; }


        HorizontalAlignment IReadonlyTextPosition.HorizontalAlignment { get { return HorizontalAlignment; } }
        VerticalAlignment IReadonlyTextPosition.VerticalAlignment { get { return VerticalAlignment; } }
        Thickness IReadonlyTextPosition.Margin { get { return Margin; } }

        #endregion

    }
}
