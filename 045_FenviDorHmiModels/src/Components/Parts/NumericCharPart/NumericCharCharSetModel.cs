/*
 * Holds a part's character-area settings (an enabled flag, total and visible row counts and a
 * character count) and copies them to and from NumericCharCharSetInfoDto through a static Load and
 * an instance Save.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Hmi.Models.Components.Parts.NumericCharPart
{
/// <summary>
/// 字符设置项
/// </summary>
[Serializable()]
        public class NumericCharCharSetModel : ModelBaseModel
    {


        #region プロパティ
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// 总的行数
        /// </summary>
        public int TotalRowCount { get; set; }
        /// <summary>
        /// 显示行数
        /// </summary>
        public int ShowRowCount { get; set; }
        /// <summary>
        /// 字符个数
        /// </summary>
        public int CharCount { get; set; }
        #endregion


        /// <summary>
        /// Load builds a new instance and fills it through LoadCore, so a non-null result is always
        /// returned; a null DTO throws ArgumentNullException.
        /// </summary>
        [NotNull]
        public static NumericCharCharSetModel Load(NumericCharCharSetInfoDto numericCharCharSetInfoDto)
        {
            if (numericCharCharSetInfoDto == null)
            {
                throw new ArgumentNullException("numericCharCharSetInfoDto");
            }

            var result = new NumericCharCharSetModel();
            result.LoadCore(numericCharCharSetInfoDto);
            return result;
        }


        /// <summary>
        /// Plain field-for-field copy with no range checks, so values such as a ShowRowCount larger
        /// than TotalRowCount pass through unchanged.
        /// </summary>
        private void LoadCore(NumericCharCharSetInfoDto numericCharCharSetInfoDto)
        {
            IsEnabled = numericCharCharSetInfoDto.IsEnabled;
            TotalRowCount = numericCharCharSetInfoDto.TotalRowCount;
            ShowRowCount = numericCharCharSetInfoDto.ShowRowCount;
            CharCount = numericCharCharSetInfoDto.CharCount;
        }
        /// <summary>
        /// Writes the same four values back into a caller-owned DTO, making Load followed by Save a
        /// round trip for these fields.
        /// </summary>
        public void Save(NumericCharCharSetInfoDto numericCharCharSetInfoDto)
        {
            if (numericCharCharSetInfoDto == null)
            {
                throw new ArgumentNullException("numericCharCharSetInfoDto");
            }
            numericCharCharSetInfoDto.IsEnabled = IsEnabled;
            numericCharCharSetInfoDto.TotalRowCount = TotalRowCount;
            numericCharCharSetInfoDto.ShowRowCount = ShowRowCount;
            numericCharCharSetInfoDto.CharCount = CharCount;
        }




    }
}
