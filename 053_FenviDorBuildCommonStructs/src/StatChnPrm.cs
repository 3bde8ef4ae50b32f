/*
 * Serializes one statistics channel setting: the flag and channel index inline, then the min, max
 * and average variables as relative references in that order.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 集計データ演算設定情報の構造
    /// </summary>
    [Serializable]
    public partial class StatChnPrm : StructBase
    {
        public uint _flag;
        public uint _iCh;
        public Var _min;
        public Var _max;
        public Var _avg;

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            // _iCh is a uint, so it takes 4 bytes right after the flag.
            writer.Write(this._iCh);
            relativeReferences.AddReference(this._min, context);
            relativeReferences.AddReference(this._max, context);
            relativeReferences.AddReference(this._avg, context);

            relativeReferences.WriteReferences();

            
        }	
    }
}
