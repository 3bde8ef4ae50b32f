/*
 * Holds a two-part comparison setting and converts it to and from WordConditionInfoDto. The
 * setting consists of comparators for values A and B, the relationship joining them, and the two
 * compared numbers. LoadCore converts the enums with FromDto and builds NumberModel objects only
 * for values the record carries. Save converts back with ToDto and fills the nested number
 * records, creating them only when missing. The explicit interface members expose the numbers as
 * INumberModel.
 */
namespace FenviDor.Hmi.Models
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition;
    using FenviDor.Hmi.Models.Number;
    using FenviDor.Models.HMI;

    /// <summary>
    /// 双字条件设定 的Model
    /// </summary>
    [Serializable]
    public class WordConditionModel : ModelBaseModel, IWordConditionModel
    {
        /// <summary>
        /// 条件A比较符
        /// </summary>
        public ComparatorType ComparatorA
        {
            get;
            set;
        }

        /// <summary>
        /// 条件B比较符
        /// </summary>
        public ComparatorType ComparatorB
        {
            get;
            set;
        }

        /// <summary>
        /// 与或关系
        /// </summary>
        public RelationshipType RelationshipAB
        {
            get;
            set;
        }

        /// <summary>
        /// 比较值A
        /// </summary>
        public NumberModel AValue
        {
            get;
            set;
        }

        /// <summary>
        /// 比较值B
        /// </summary>
        public NumberModel BValue
        {
            get;
            set;
        }

        /// <summary>
        /// 表示数字类型，可以是常量或PLC地址
        /// </summary>
        public NumberType Type
        {
            get;
        }

        /// <summary>
        /// 比较值1
        /// </summary>
        FenviDor.Hmi.Number.INumberModel IWordConditionModel.AValue
        {
            // Returns null when the record had no A value; the same holds for B below.
            get { return this.AValue; }
        }

        /// <summary>
        /// 比较值2
        /// </summary>
        FenviDor.Hmi.Number.INumberModel IWordConditionModel.BValue
        {
            get { return this.BValue; }
        }

        /// <summary>
        /// Load 双字条件设定 from DTO.
        /// </summary>
        /// <param name="wordConditionInfoDto">
        /// 双字条件设定 DTO. 
        /// </param>
        /// <returns>
        /// 双字条件设定 Model
        /// </returns>
        [NotNull]
        public static WordConditionModel Load(WordConditionInfoDto wordConditionInfoDto)
        {
            // Checked here, so LoadCore can read the record without its own null test.
            if (wordConditionInfoDto == null)
            {
                throw new ArgumentNullException("wordConditionInfoDto");
            }

            var rst = new WordConditionModel();
            rst.LoadCore(wordConditionInfoDto);
            return rst;
        }

        private void LoadCore(WordConditionInfoDto wordConditionInfoDto)
        {
            // FromDto maps each record enum to the model enum, and no range check is made on the
            // values here.
            this.ComparatorA = wordConditionInfoDto.ComparatorA.FromDto();

            this.ComparatorB = wordConditionInfoDto.ComparatorB.FromDto();

            this.RelationshipAB = wordConditionInfoDto.RelationshipAB.FromDto();

            // A missing number leaves the model value null, so code reading AValue or BValue must
            // allow for null.
            if (wordConditionInfoDto.AValue != null)
            {
                this.AValue = NumberModel.Load(wordConditionInfoDto.AValue);
            }

            if (wordConditionInfoDto.BValue != null)
            {
                this.BValue = NumberModel.Load(wordConditionInfoDto.BValue);
            }
        }

        /// <summary>
        /// 保存 双字条件设定 to DTO.
        /// </summary>
        /// <param name="wordConditionInfoDto">
        /// 双字条件设定 DTO. 
        /// </param>
        public void Save(WordConditionInfoDto wordConditionInfoDto)
        {
            if (wordConditionInfoDto == null)
            {
                throw new ArgumentNullException("wordConditionInfoDto");
            }

            wordConditionInfoDto.ComparatorA = this.ComparatorA.ToDto();

            wordConditionInfoDto.ComparatorB = this.ComparatorB.ToDto();

            wordConditionInfoDto.RelationshipAB = this.RelationshipAB.ToDto();

            // With a null model value the record's AValue is left as it was. Otherwise the
            // existing NumberInfoDto is filled in place, or a new one is created first when the
            // record has none.
            if (this.AValue != null)
            {
                if (wordConditionInfoDto.AValue == null)
                {
                    wordConditionInfoDto.AValue = new NumberInfoDto();
                }

                this.AValue.Save(wordConditionInfoDto.AValue);
            }

            // Same rule for B. A and B are handled independently, so one can be written while the
            // other keeps its old record value.
            if (this.BValue != null)
            {
                if (wordConditionInfoDto.BValue == null)
                {
                    wordConditionInfoDto.BValue = new NumberInfoDto();
                }

                this.BValue.Save(wordConditionInfoDto.BValue);
            }
        }
    } // class WordConditionModel
} // namespace FenviDor.Hmi.Models
