/*
 * Serializes a pre-use reminder. Flag, RemindTime and ID are written as 4-byte values, then
 * references to EndUse and to each OperGrps in Acts, all emitted by WriteReferences.
 */
using System;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class PreUse:StructBase
    {
        /// <summary>
        /// 标记
        /// </summary>
        public uint Flag { get; set; }
        /// <summary>
        /// 预使用提醒时间
        /// </summary>
        public uint RemindTime { get; set; }
        /// <summary>
        /// 操作的ID
        /// </summary>
        public uint ID { get; set; }
        /// <summary>
        /// 结束使用
        /// </summary>
        public Var EndUse { get; set; }
        /// <summary>
        /// 预使用操作
        /// </summary>
        public OperGrps[] Acts { get; private set; }

        public PreUse()
        {
            // Acts starts as three null slots, and its setter is private, so outside code can fill
            // the slots but not replace the array.
            Acts = new OperGrps[3];
        }

        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var reference = new RelativeReferenceWriter(writer, StartWritePosition);

            writer.Write(Flag);
            writer.Write(RemindTime);
            writer.Write(ID);
            reference.AddReference(EndUse, context);
            // One reference is added per slot, null slots included, so the reference count follows
            // Acts.Length.
            foreach (var act in Acts)
            {
                reference.AddReference(act, context);
            }

            reference.WriteReferences();
        }
    }
}
