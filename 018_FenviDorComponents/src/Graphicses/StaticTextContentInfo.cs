/*
 * Holds the content of a static text for one language: the language number, the label text, a
 * position child and a font style, all as Csla managed properties. New instances come from the
 * CreateAsChild factories, which go through DataPortal.CreateChild to one of the Child_Create
 * overloads. Stored ones come from FetchAsChild, which reads a StaticTextContentInfoDto, and Save
 * writes the state back into such a DTO. Loading accepts older DTO versions and upgrades them in
 * memory, while saving always stamps version 2, so a saved and reloaded DTO takes the current
 * path.
 */
using System;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Font;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Font;
using FenviDor.Models.HMI;
using FenviDor.Model;

namespace FenviDor.Components.Graphicses
{
    [Serializable]
    public class StaticTextContentInfo : XmlModelBase<StaticTextContentInfo>, IStaticTextContentModel
    {
        #region 属性

        public static readonly PropertyInfo<int> LanguageSNProperty =
            RegisterProperty<int>(c => c.LanguageSN);

        public int LanguageSN
        {
            get { return GetProperty(LanguageSNProperty); }
            set { SetProperty(LanguageSNProperty, value); }
        }

        public static readonly PropertyInfo<string> LabelContentProperty =
            RegisterProperty<string>(c => c.LabelContent);

        public string LabelContent
        {
            get { return GetProperty(LabelContentProperty); }
            set { SetProperty(LabelContentProperty, value); }
        }

        public static readonly PropertyInfo<FontInfo> FontInfoProperty =
            RegisterProperty<FontInfo>(c => c.FontInfo, RelationshipTypes.Child);

        public FontInfo FontInfo
        {
            get { return GetProperty(FontInfoProperty); }
            private set { SetProperty(FontInfoProperty, value); }
        }

        public static readonly PropertyInfo<StaticTextTagPositionInfo> PositionProperty =
            RegisterProperty<StaticTextTagPositionInfo>(c => c.Position, RelationshipTypes.Child);

        public StaticTextTagPositionInfo Position
        {
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }

        /// <summary>
        /// Interface consumers get Position through its interface type with no setter; inside the
        /// class the private setter is used only during create and fetch.
        /// </summary>
        IStaticTextTagPositionModel IStaticTextContentModel.Position
        {
            get { return Position; }
        }

        #endregion

        #region 字体

        public static readonly PropertyInfo<NewFontWithFontStyleData>
            FontStyleInfoProperty = RegisterProperty<NewFontWithFontStyleData>(
                c => c.FontStyleInfo, RelationshipTypes.Child);

        public NewFontWithFontStyleData FontStyleInfo
        {
            get { return GetProperty(FontStyleInfoProperty); }
            set { SetProperty(FontStyleInfoProperty, value); }
        }

        INewFontWithFontStyleData IStaticTextContentModel.FontStyleInfo
        {
            get { return FontStyleInfo; }
        }

        #endregion

        #region Csla重写

        private StaticTextContentInfo()
        {
        }

        /// <summary>
        /// 创建为子元素
        /// </summary>
        public static StaticTextContentInfo CreateAsChild()
        {
            return DataPortal.CreateChild<StaticTextContentInfo>();
        }

        /// <summary>
        /// Parameterless create path: builds a fresh position child and a font style from
        /// NewFontDto.Default(); LanguageSN and LabelContent are not assigned here.
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setters assign without running Csla
            // authorization and rules for each property.
            using (BypassPropertyChecks)
            {
                Position = StaticTextTagPositionInfo.CreateAsChild();
                FontStyleInfo =
                    new NewFontWithFontStyleData(
                        new NewFontWithFontStyleDto()
                            {
                                Font = NewFontDto.Default()
                            });
            }

            base.Child_Create();
        }

        /// <summary>
        /// 创建为子元素
        /// 使用语种信息创建
        /// </summary>
        public static StaticTextContentInfo CreateAsChild(int languageId, IReadonlyFont fontInfo)
        {
            // Turns the read-only font into a FontInfo child first, then takes the same path as
            // the overload that already has a FontInfo.
            return CreateAsChild(languageId,
                                 FontInfo.CreateAsChild(fontInfo));
        }

        /// <summary>
        /// 创建为子元素
        /// 使用语种信息创建
        /// </summary>
        public static StaticTextContentInfo CreateAsChild(int languageSn, FontInfo fontInfo)
        {
            // Csla matches this argument array to the private Child_Create(int, FontInfo) below.
            return DataPortal.CreateChild<StaticTextContentInfo>(new object[] { languageSn, fontInfo });
        }

        [UsedImplicitly]
        [Obfuscation(Feature = "trigger", Exclude = false)]
        private void Child_Create(int languageSn,
                                  FontInfo fontInfo)
        {
            // A null font and a non-positive language number are rejected before any property is
            // set, so a failed create assigns nothing; 0 throws, and 1 is the lowest accepted
            // number.
            if (fontInfo == null)
            {
                throw new ArgumentNullException("fontInfo");
            }

            if (languageSn <= 0)
            {
                throw new ArgumentException("语种号必须大于等于1。");
            }

            using (BypassPropertyChecks)
            {
                LanguageSN = languageSn;
                Position = StaticTextTagPositionInfo.CreateAsChild();
                FontStyleInfo =
                    new NewFontWithFontStyleData(
                        new NewFontWithFontStyleDto()
                            {
                                Font = fontInfo.SaveTo(new FontInfoDto()).ToNewFont()
                            });
            }

            base.Child_Create();
        }

        /// <summary>
        /// 从服务器端获取一个子对象
        /// </summary>
        public static StaticTextContentInfo FetchAsChild(StaticTextContentInfoDto staticTextContentInfoDto)
        {
            return DataPortal.FetchChild<StaticTextContentInfo>(staticTextContentInfoDto);
        }

        [UsedImplicitly]
        [Obfuscation(Feature = "trigger", Exclude = false)]
        private void Child_Fetch(StaticTextContentInfoDto staticTextContentInfoDto)
        {
            if (staticTextContentInfoDto == null)
            {
                throw new ArgumentNullException("staticTextContentInfoDto");
            }

            // DTOs older than version 2 carry only the old FontInfo; the converted font style is
            // written back onto the passed DTO itself, so the caller's object changes and the read
            // at the end of this method sees one shape for every version.
            if (staticTextContentInfoDto.Version < 2)
            {
                //快速更改存在的属性，避免反复执行转换
                staticTextContentInfoDto.FontStyleData =
                    new NewFontWithFontStyleDto()
                        {
                            Font = staticTextContentInfoDto.FontInfo.ToNewFont()
                        };
            }

            using (BypassPropertyChecks)
            {
                LanguageSN = staticTextContentInfoDto.LanguageSN;
                LabelContent = staticTextContentInfoDto.LabelContent;
                // From version 1 on, a missing Position leaves the property unassigned and Save
                // then skips it; version 0 DTOs always get a position, falling back to
                // StaticTextTagPositionInfoDto.Default() when none is stored.
                if (staticTextContentInfoDto.Version >= 1)
                {
                    if (staticTextContentInfoDto.Position != null)
                    {
                        Position = StaticTextTagPositionInfo.FetchAsChild(staticTextContentInfoDto.Position);
                    }
                }
                else
                {
                    Position =
                        StaticTextTagPositionInfo.FetchAsChild(staticTextContentInfoDto.Position ??
                                                               StaticTextTagPositionInfoDto.Default());
                }

                FontStyleInfo = new NewFontWithFontStyleData(staticTextContentInfoDto.FontStyleData);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save(StaticTextContentInfoDto staticTextContentInfoDto)
        {
            if (staticTextContentInfoDto == null)
            {
                throw new ArgumentNullException("staticTextContentInfoDto");
            }

            staticTextContentInfoDto.LanguageSN = LanguageSN;
            staticTextContentInfoDto.LabelContent = LabelContent;
            // A null Position leaves whatever Position the DTO already has; otherwise an existing
            // DTO position object is reused and filled, and one is created only when absent.
            if (Position != null)
            {
                if (staticTextContentInfoDto.Position == null)
                {
                    staticTextContentInfoDto.Position = new StaticTextTagPositionInfoDto();
                }

                Position.Save(staticTextContentInfoDto.Position);
            }

            staticTextContentInfoDto.FontStyleData = FontStyleInfo.SaveTo();
            // Stamping version 2 marks the DTO as already carrying FontStyleData, so Child_Fetch
            // skips the upgrade branch when it is read back.
            staticTextContentInfoDto.Version = 2;
        }

        #endregion
    }
}
