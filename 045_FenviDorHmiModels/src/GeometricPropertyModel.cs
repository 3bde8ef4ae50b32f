/*
 * Carries the drawing properties of a shape: outline, arrow, fill and colours, lock and fixed-size
 * flags, integer position and size, start and end angles, and an image string. It copies all of
 * them to and from a GeometricPropertyInfoDto. Load builds a new instance through LoadCore, and
 * Save writes into a record the caller supplies. Neither path converts or validates anything: the
 * record's own enum types are used directly and every value is copied as it stands, so loading and
 * then saving gives back the same values. The odd spellings in the property names match the
 * record's properties one for one.
 */
using System;
using System.Drawing.Design;
using System.Windows;
using System.Xml.Serialization;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models
{
    [Serializable]
    public class GeometricPropertyModel : ModelBaseModel
    {
        /// <summary>
        /// This property uses the record's enum type directly, so, unlike the font model, no
        /// FromDto or ToDto mapping is involved.
        /// </summary>
        public GeometricTypeDto GeoType { get; set; }

        public bool HasLine { get; set; }

        public string LineColor { get; set; }

        public bool CanUserChangeBordColor { get; set; }

        /// <summary>
        /// The outline width is a plain integer with no range check. Zero or negative values pass
        /// through Load and Save unchanged.
        /// </summary>
        public int LightWidth { get; set; }

        public DashStyleTypeDto LineType { get; set; }

        public bool HasArrow { get; set; }

        public ArrowStyleTypeDto ArrorType { get; set; }

        public bool IsUpDegree { get; set; }

        public int UpDegreeSize { get; set; }

        public bool IsFill { get; set; }

        public string BackgroudColor { get; set; }

        public string FrontgroudColor { get; set; }

        public string FillType { get; set; }

        public string GradientType { get; set; }

        public bool CanUserChangeFill { get; set; }

        public bool IsLocked { get; set; }

        /// <summary>
        /// Position and size are whole numbers. Nothing here keeps Width or Height positive.
        /// </summary>
        public int X { get; set; }

        public int Y { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// The angles are not normalised. A stored value such as 450 or -90 comes back exactly as
        /// it was.
        /// </summary>
        public int StartDegree { get; set; }

        public int EndDegree { get; set; }

        public bool IsFixSize { get; set; }

        /// <summary>
        /// The image string is copied as a reference and is never parsed here.
        /// </summary>
        public string ImageStr { get; set; }

        /// <summary>
        /// Checks the record for null, then fills a fresh instance through LoadCore.
        /// </summary>
        [NotNull]
        public static GeometricPropertyModel Load([NotNull] GeometricPropertyInfoDto geometricPropertyInfoDto)
        {
            if (geometricPropertyInfoDto == null)
            {
                throw new ArgumentNullException("geometricPropertyInfoDto");
            }
            var d = new GeometricPropertyModel();
            d.LoadCore(geometricPropertyInfoDto);
            return d;
        }

        /// <summary>
        /// Has no null check of its own and is only reached through Load, which checks first. It
        /// must list the same properties as Save so that a round trip loses nothing.
        /// </summary>
        private void LoadCore([NotNull] GeometricPropertyInfoDto geometricPropertyInfoDto)
        {
            GeoType = geometricPropertyInfoDto.GeoType;
            HasLine = geometricPropertyInfoDto.HasLine;
            LineColor = geometricPropertyInfoDto.LineColor;
            CanUserChangeBordColor = geometricPropertyInfoDto.CanUserChangeBordColor;
            LightWidth = geometricPropertyInfoDto.LightWidth;
            LineType = geometricPropertyInfoDto.LineType;
            HasArrow = geometricPropertyInfoDto.HasArrow;
            ArrorType = geometricPropertyInfoDto.ArrorType;
            IsUpDegree = geometricPropertyInfoDto.IsUpDegree;
            UpDegreeSize = geometricPropertyInfoDto.UpDegreeSize;
            IsFill = geometricPropertyInfoDto.IsFill;
            BackgroudColor = geometricPropertyInfoDto.BackgroudColor;
            FrontgroudColor = geometricPropertyInfoDto.FrontgroudColor;
            FillType = geometricPropertyInfoDto.FillType;
            GradientType = geometricPropertyInfoDto.GradientType;
            CanUserChangeFill = geometricPropertyInfoDto.CanUserChangeFill;
            IsLocked = geometricPropertyInfoDto.IsLocked;
            X = geometricPropertyInfoDto.X;
            Y = geometricPropertyInfoDto.Y;
            Width = geometricPropertyInfoDto.Width;
            Height = geometricPropertyInfoDto.Height;
            StartDegree = geometricPropertyInfoDto.StartDegree;
            EndDegree = geometricPropertyInfoDto.EndDegree;
            IsFixSize = geometricPropertyInfoDto.IsFixSize;
            ImageStr = geometricPropertyInfoDto.ImageStr;
        }

        /// <summary>
        /// Overwrites the listed fields of an existing record. Fields not listed here keep whatever
        /// the record already held.
        /// </summary>
        public void Save([NotNull] GeometricPropertyInfoDto geometricPropertyInfoDto)
        {
            if (geometricPropertyInfoDto == null)
            {
                throw new ArgumentNullException("geometricPropertyInfoDto");
            }
            geometricPropertyInfoDto.GeoType = GeoType;
            geometricPropertyInfoDto.HasLine = HasLine;
            geometricPropertyInfoDto.LineColor = LineColor;
            geometricPropertyInfoDto.CanUserChangeBordColor = CanUserChangeBordColor;
            geometricPropertyInfoDto.LightWidth = LightWidth;
            geometricPropertyInfoDto.LineType = LineType;
            geometricPropertyInfoDto.HasArrow = HasArrow;
            geometricPropertyInfoDto.ArrorType = ArrorType;
            geometricPropertyInfoDto.IsUpDegree = IsUpDegree;
            geometricPropertyInfoDto.UpDegreeSize = UpDegreeSize;
            geometricPropertyInfoDto.IsFill = IsFill;
            geometricPropertyInfoDto.BackgroudColor = BackgroudColor;
            geometricPropertyInfoDto.FrontgroudColor = FrontgroudColor;
            geometricPropertyInfoDto.FillType = FillType;
            geometricPropertyInfoDto.GradientType = GradientType;
            geometricPropertyInfoDto.CanUserChangeFill = CanUserChangeFill;
            geometricPropertyInfoDto.IsLocked = IsLocked;
            geometricPropertyInfoDto.X = X;
            geometricPropertyInfoDto.Y = Y;
            geometricPropertyInfoDto.Width = Width;
            geometricPropertyInfoDto.Height = Height;
            geometricPropertyInfoDto.StartDegree = StartDegree;
            geometricPropertyInfoDto.EndDegree = EndDegree;
            geometricPropertyInfoDto.IsFixSize = IsFixSize;
            geometricPropertyInfoDto.ImageStr = ImageStr;
        }
    }
}
