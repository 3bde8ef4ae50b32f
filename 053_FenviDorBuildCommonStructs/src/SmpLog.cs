using System;

#if Full
using System.Windows;
#else
#endif


namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class SmpLog : StructBase
    {
        public uint _flag;
        public uint _id;
        public uint _time;
        public uint _cnt;
        public uint _winId;
        public CondTrig _trig;
        public Var _pause;
        public Var _clear;
        public TExStore _store;
        public TChBkInfOffsTab _chs;
        public Var Smp { get; set; }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(_flag);
            writer.Write(_id);
            writer.Write(_time);
            writer.Write(_cnt);
            writer.Write(_winId);
            relativeReferences.AddReference(this._trig, context);
            relativeReferences.AddReference(this._pause, context);
            relativeReferences.AddReference(this._clear, context);
            relativeReferences.AddReference(this._store, context);
            relativeReferences.AddReference(this._chs, context);
            relativeReferences.AddReference(this.Smp, context);

            relativeReferences.WriteReferences();
        }	
    }
}
