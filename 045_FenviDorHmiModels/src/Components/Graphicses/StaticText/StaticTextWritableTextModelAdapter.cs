namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Graphicses.StaticText;
    using FenviDor.Hmi.Components.Text;
    using FenviDor.Hmi.Configurations.Language;

    /// <summary>
    /// Provides methods for modifying handling <see cref="IWritableTextModel"/>.
    /// </summary>
    public class StaticTextWritableTextModelAdapter : IWritableTextModel
    {
        #region Fields

        /// <summary>
        /// Gets the <see cref="IStaticTextNormalModel"/> instance that will be adapted.
        /// </summary>
        private readonly IStaticTextNormalModel _staticTextNormalModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StaticTextWritableTextModelAdapter"/> class.
        /// </summary>
        /// <param name="staticTextNormalModel">
        /// The <see cref="IStaticTextNormalModel"/> instance that will be adapted.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="staticTextNormalModel"/> is <c>null</c>.
        /// </exception>
        public StaticTextWritableTextModelAdapter([NotNull] IStaticTextNormalModel staticTextNormalModel)
        {
            // A null model fails at construction rather than on the first property read.
            this._staticTextNormalModel = staticTextNormalModel ?? throw new ArgumentNullException(nameof(staticTextNormalModel));
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether enable language tab.
        /// </summary>
        public TextUsingType UsingType => this._staticTextNormalModel.UsingType.ToTextUsingType();

        /// <summary>
        /// Gets TextLibraryId.
        /// </summary>
        public Guid TextLibraryId => this._staticTextNormalModel.TextLibId;

        /// <summary>
        /// Gets TextLibraryStatusId.
        /// </summary>
        public int TextLibraryStatusId => this._staticTextNormalModel.TextStatusSN;

        /// <summary>
        /// Gets StringTableName.
        /// </summary>
        public String StringTableName => this._staticTextNormalModel.SelectedStringTableName;

        /// <summary>
        /// Gets the string id's specification type.
        /// </summary>
        public FenviDor.Hmi.Components.Common.VariableType StringIdType => this._staticTextNormalModel.StringIdType;

        /// <summary>
        /// Gets StringId.
        /// </summary>
        public int StringId => this._staticTextNormalModel.SelectedStringId;

        /// <summary>
        /// Gets the string id address when <see cref="StringIdType"/> is variable.
        /// </summary>
        public FenviDor.Hmi.Address.IWritableAddress StringIdAddress => this._staticTextNormalModel.SelectedStringIdAddress;

        /// <summary>
        /// Gets or sets a value indicating whether to set the label position in the item or table menu.
        /// </summary>
        public bool UsePositionSettingsOfItem
        {
            get => this._staticTextNormalModel.AllowSetLabelPosition;
            set => this._staticTextNormalModel.AllowSetLabelPosition = value;
        }

        #region IReadonlyTextModel

        /// <inheritdoc/>
        IEnumerable<IReadonlyTextModelItem> IReadonlyTextModel.Items => this.Items;

        /// <summary>
        /// Gets or sets the horizontal alignment.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            // Alignment is stored on the shared tag position, so it applies to the element as a
            // whole, not to one language.
            get => this._staticTextNormalModel.TagPosition.LeftRightPosition.GetHorizontalAlignment();
            set => this._staticTextNormalModel.TagPosition.LeftRightPosition = value.GetHorizontalAlignment();
        }

        /// <summary>
        /// Gets or sets the vertical alignment.
        /// </summary>
        public VerticalAlignment VerticalAlignment
        {
            get => this._staticTextNormalModel.TagPosition.TopBottomPosition.GetVerticalAlignment();
            set => this._staticTextNormalModel.TagPosition.TopBottomPosition = value.GetVerticalAlignment();
        }

        /// <summary>
        /// Gets or sets the margin.
        /// </summary>
        public Thickness Margin
        {
            get => this._staticTextNormalModel.TagPosition.GetMargin();
            set => this._staticTextNormalModel.TagPosition.SetMargin(value);
        }

        #endregion

        #region IWritableTextModel

        /// <summary>
        /// Gets all items for writable <see cref="IWritableTextModelItem"/>.
        /// </summary>
        public IEnumerable<IWritableTextModelItem> Items => this._staticTextNormalModel.StaticTextContentInfos
            .Where(t => LanguageIdConstraint.CheckLanguageId(t.LanguageSN))
            .Select(t => new StaticTextWritableTextModelItemAdapter(t));

        /// <summary>
        /// Adds new <see cref="IWritableTextModelItem"/> instance into 
        /// the collection returned by <see cref="IWritableTextModel.Items"/> property.
        /// </summary>
        /// <param name="languageConfig">the language information that is added item.</param>
        /// <returns>
        /// The added <see cref="IWritableTextModelItem"/> instance.
        /// </returns>
        /// <exception cref="ArgumentException">The instance that has the specified ID already exists.</exception>
        public IWritableTextModelItem AddItem(IReadonlyLanguageConfigItem languageConfig)
        {
            // The model performs the add; the returned adapter rejects an invalid language id, so
            // a bad id surfaces as an exception here.
            return new StaticTextWritableTextModelItemAdapter(this._staticTextNormalModel.Add(languageConfig));
        }

        /// <summary>
        /// Inserts a new <see cref="IWritableTextModelItem"/> instance at the specified index into
        /// the collection returned by <see cref="IWritableTextModel.Items"/> property.
        /// </summary>
        /// <param name="index">the index to insert a <see cref="IWritableTextModelItem"/> instance.</param>
        /// <param name="languageConfig">the language information that is inserted item.</param>
        /// <returns>
        /// The added <see cref="IWritableTextModelItem"/> instance.
        /// </returns>
        /// <exception cref="ArgumentException">The instance that has the specified ID already exists.</exception>
        public IWritableTextModelItem InsertItem(int index, IReadonlyLanguageConfigItem languageConfig)
        {
            // The index is passed straight to the model, which decides its valid range and any
            // duplicate handling.
            return new StaticTextWritableTextModelItemAdapter(this._staticTextNormalModel.Insert(index, languageConfig));
        }

        /// <inheritdoc/>
        IReadonlyTextModelItem IReadonlyTextModel.TryGetTextModelItem(int languageId)
        {
            return this.TryGetTextModelItem(languageId);
        }

        /// <summary>
        /// Tries to get the instance of <see cref="IWritableTextModelItem"/>
        /// that is associated with the specified language id.
        /// </summary>
        /// <param name="languageId">the language id to get the associated <see cref="IWritableTextModelItem"/> instance.</param>
        /// <returns>
        /// If a <see cref="IWritableTextModelItem"/> instance that has the specified language ID was found,
        /// it is returned. Otherwise, it is null.
        /// </returns>
        /// <exception cref="ArgumentException"><paramref name="languageId"/> is invalid.</exception>
        public IWritableTextModelItem TryGetTextModelItem(int languageId)
        {
            // Unlike Items, this does not filter by language id first; an invalid id found here
            // throws from the adapter constructor.
            var info = this._staticTextNormalModel.TryGetItemById(languageId);
            if (info != null)
            {
                return new StaticTextWritableTextModelItemAdapter(info);
            }

            // Null means no content exists for that language.
            return null;
        }
        #endregion
    }
}
