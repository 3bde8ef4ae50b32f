/*
 * Holds the scale and label settings of a bar chart: a percentage display flag, the label font,
 * and a scale object whose lengths and position BarInfo adjusts. A new instance comes only from
 * CreateAsChild, which supplies default font and scale values. Loading goes through FetchAsChild
 * and Child_Fetch from a BarScaleAndMarkInfoDto, and Save writes the same three values back.
 */
using System;
using System.Linq;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Font;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.BarPart
{
    [Serializable]
    public class BarScaleAndMarkInfo : XmlModelBase<BarScaleAndMarkInfo>
    {
        /// <summary>
        /// None of these properties is registered as a CSLA child relationship, unlike the children
        /// BarInfo declares.
        /// </summary>
        public static readonly PropertyInfo<bool> IsShowPercentageProperty = RegisterProperty<bool>(c => c.IsShowPercentage);
        public static readonly PropertyInfo<FontInfo> FontInfoProperty = RegisterProperty<FontInfo>(c => c.FontInfo);
        public static readonly PropertyInfo<FenviDor.Components.Parts.ScalePropertyInfo> ScalePropertyInfoProperty= RegisterProperty<FenviDor.Components.Parts.ScalePropertyInfo>(c => c.ScalePropertyInfo);



        public bool IsShowPercentage
        {
            get { return GetProperty(IsShowPercentageProperty); }
            set { SetProperty(IsShowPercentageProperty, value); }
        }

        public FontInfo FontInfo
        {
            get { return GetProperty(FontInfoProperty); }
            set { SetProperty(FontInfoProperty, value); }
        }

        public FenviDor.Components.Parts.ScalePropertyInfo ScalePropertyInfo
        {
            get { return GetProperty(ScalePropertyInfoProperty); }
            set { SetProperty(ScalePropertyInfoProperty, value); }
        }


       
        

        #region Generate

        /* Constructors(You should use Factory methods to create a business object) */

        private BarScaleAndMarkInfo()
        { /* Require use of factory methods */ }

        /// <summary>
        /// Create a new object that is a child of its parent.
        /// </summary>
        public static BarScaleAndMarkInfo CreateAsChild()
        {
            return DataPortal.CreateChild<BarScaleAndMarkInfo>();
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // New instances get a vector font of size 8 in black.
                FontInfo = FontInfo.CreateAsChild();
                FontInfo.FontType = FontType.Vector;
                FontInfo.FontSize = 8;
                FontInfo.FontColor = "Black";

                ScalePropertyInfo = FenviDor.Components.Parts.ScalePropertyInfo.CreateAsChild();
                // The scale starts reversed; BarInfo later sets its axis length, maximum length
                // and position type.
                ScalePropertyInfo.IsReverse = true;

            }
            base.Child_Create();
        }

        /// <summary>
        /// Create an object populated from DTO object.
        /// </summary>
        public static BarScaleAndMarkInfo FetchAsChild(BarScaleAndMarkInfoDto barScaleAndMarkInfoDto)
        {
            return DataPortal.FetchChild<BarScaleAndMarkInfo>(barScaleAndMarkInfoDto);
        }
        [Obfuscation]
        void Child_Fetch(BarScaleAndMarkInfoDto barScaleAndMarkInfoDto)
        {
            if (barScaleAndMarkInfoDto == null)
            {
                throw new ArgumentNullException("barScaleAndMarkInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // The flag is always copied, while the font and scale are replaced only when the
                // DTO holds them; otherwise they stay null, because fetching builds no defaults.
                IsShowPercentage = barScaleAndMarkInfoDto.IsShowPercentage;
                if (barScaleAndMarkInfoDto.FontInfo != null)
                {
                    FontInfo = FontInfo.FetchAsChild(barScaleAndMarkInfoDto.FontInfo);
                }

                if (barScaleAndMarkInfoDto.ScalePropertyInfo!=null)
                {
                    ScalePropertyInfo =FenviDor.Components.Parts.ScalePropertyInfo.FetchAsChild(barScaleAndMarkInfoDto.ScalePropertyInfo);
                }
            }
        }

        public void Save(BarScaleAndMarkInfoDto barScaleAndMarkInfoDto)
        {
            if (barScaleAndMarkInfoDto == null)
            {
                throw new ArgumentNullException("barScaleAndMarkInfoDto");
            }

            // The flag is always written, and the font and scale sections are created in the DTO
            // on demand.
            barScaleAndMarkInfoDto.IsShowPercentage = IsShowPercentage;
            if (FontInfo != null)
            {
                if (barScaleAndMarkInfoDto.FontInfo == null)
                {
                    barScaleAndMarkInfoDto.FontInfo = new FontInfoDto();
                }
                FontInfo.Save(barScaleAndMarkInfoDto.FontInfo);
            }
            // A null scale leaves any existing scale section in the DTO unchanged.
            if (ScalePropertyInfo!=null)
            {
                if (barScaleAndMarkInfoDto.ScalePropertyInfo==null)
                {
                    barScaleAndMarkInfoDto.ScalePropertyInfo=new ScalePropertyInfoDto();
                }
                ScalePropertyInfo.Save(barScaleAndMarkInfoDto.ScalePropertyInfo);
            }
        }
        #endregion
    }
}
