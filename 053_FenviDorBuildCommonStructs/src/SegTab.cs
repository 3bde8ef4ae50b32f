/*
 * Writes the top-level segment table. It first skips a block of 4-byte slots, one per segment. It
 * then writes each of the twelve segments from GetDatas in order through WriteAbsoluteData,
 * passing the table's start position and the segment's index. Before the loop, AddContextStringId
 * rebuilds _shareTab from UsefulExtension.UsedStringTableDic. Right after the third segment, the
 * shared content IDs and dispersed IDs are written as raw uints, and AddCacheStringPosition
 * records each ID's absolute offset in UsefulExtension.OffsetValueDic and OffsetValueDic2. When a
 * progress monitor is given, it advances once per segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenviDor.Asynchronous;

namespace FenviDor.Build.Common.Structs
{
    [Serializable]
    public partial class SegTab : StructBase
    {
        public SysSeg _sys;
        public LangSeg _lang;
        public PlcCtrSeg _plc;

        /// <summary>
        /// Replaced on every write by AddContextStringId. It is not one of the GetDatas items, so
        /// it gets no reserved slot, and its ID arrays are written inline by WriteCore rather than
        /// through its own Write.
        /// </summary>
        public ShareStringTab _shareTab;

        public EvtSeg _evt;
        public SmpSeg _smp;
        public PlanSeg _plan;
        public UserGrdSeg _grd;
        public UserAuthSeg _auth;
        public ComSeg _com;
        public RemoteSeg _rmt;
        public LibSeg _lib;
        public WndSeg _wnd;

        /// <summary>
        /// Both overloads share WriteCore; this one passes no monitor, so no progress is reported.
        /// </summary>
        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            this.WriteCore(writer, context, null);
        }
        public override void Write(System.IO.BinaryWriter writer, WriteContext context, IProgressMonitor progressMonitor)
        {
            this.WriteCore(writer, context, progressMonitor);
        }

        void WriteCore(System.IO.BinaryWriter writer, WriteContext context, IProgressMonitor progressMonitor)
        {
            if (writer == null) { throw new ArgumentNullException("writer"); }
            if (context == null) { throw new ArgumentNullException("context"); }

            // Anchor for the reserved slot area; it is handed to WriteAbsoluteData together with
            // each item's index.
            long startPosition = writer.BaseStream.Position;

            // Materialized once so the count and the loop see the same twelve entries; a null
            // segment field still counts as an entry.
            var datas = GetDatas().ToList();

            // Must run before the loop, because it builds the ID arrays written after index 2 and
            // sets the array length that AddCacheStringPosition uses.
            AddContextStringId();

            int numberCount = datas.Count;
            // Reserves 4 bytes per item without writing them; with twelve items, the stream moves
            // 48 bytes past startPosition before the first segment is written.
            writer.BaseStream.Position += numberCount * 4;

            int numberIndex = 0;
            if (progressMonitor == null)
            {
                foreach (var data in datas)
                {
                    writer.WriteAbsoluteData(data, startPosition, numberIndex, context);

                    // Index 2 is _plc in GetDatas, so the shared ID block lands right after it;
                    // adding or reordering yields in GetDatas moves this block.
                    if (numberIndex == 2)
                    {
                        // Position of the first content ID. With N IDs, the content IDs fill 4*N
                        // bytes and the dispersed IDs start at position + 4*N.
                        var position = writer.BaseStream.Position;
                        foreach (var id in _shareTab._stringId)
                        {
                            writer.Write(id);
                        }
                        foreach (var id in _shareTab._stringArrayId)
                        {
                            writer.Write(id);
                        }
                        // Offsets are cached only after the bytes have been written at the
                        // captured position.
                        this.AddCacheStringPosition(_shareTab, position);
                    }

                    numberIndex++;
                }
            }
            else
            {
                double progress = 0.0;
                foreach (var data in datas)
                {
                    writer.WriteAbsoluteData(data, startPosition, numberIndex, context);

                    // Same ID block as the unmonitored branch; the two branches must stay
                    // identical to produce one layout.
                    if (numberIndex == 2)
                    {
                        var position = writer.BaseStream.Position;
                        foreach (var id in _shareTab._stringId)
                        {
                            writer.Write(id);
                        }
                        foreach (var id in _shareTab._stringArrayId)
                        {
                            writer.Write(id);
                        }
                        this.AddCacheStringPosition(_shareTab, position);
                    }

                    numberIndex++;
                    progress++;
                    // Fraction of segments done, e.g. 3/12 = 0.25 after the third item;
                    // numberCount is never zero because GetDatas always yields twelve entries.
                    progressMonitor.Progress = progress / numberCount;
                }
            }
        }

        /// <summary>
        /// Fixed order of segments and of their slots; WriteCore relies on index 2 being _plc.
        /// </summary>
        IEnumerable<IStructBase> GetDatas()
        {
            yield return _sys;
            yield return _lang;
            yield return _plc;
            yield return _evt;
            yield return _smp;
            yield return _plan;
            yield return _grd;
            yield return _auth;
            yield return _com;
            yield return _rmt;
            yield return _lib;
            yield return _wnd;
        }

        /// <summary>
        /// Same offset computation as the overload below, but the base is the table's own
        /// StartWritePosition instead of a position passed in.
        /// </summary>
        void AddCacheStringPosition(IStructBase shareBase)
        {
            var data = (ShareStringTab)shareBase;
            var startPosition = data.StartWritePosition;
            var longCount = data._stringId.Length;
            var arrayLongCount = startPosition + longCount * 4;
            int index = 0;
            foreach (var key in UsefulExtension.UsedStringTableDic.Keys)
            {
                var tableKey = key;
                foreach (var stringId in UsefulExtension.UsedStringTableDic[key])
                {
                    string keyWithIndex = tableKey + "#" + stringId.StringContentId.ToString();
                    string dispersedKeyWithIndex = tableKey + "#" + stringId.StringDispersedId.ToString();

                    var offsetPosision = startPosition + index * 4;
                    var arrayOffsetPosision = arrayLongCount + index * 4;

                    if (!UsefulExtension.OffsetValueDic.ContainsKey(keyWithIndex))
                    {
                        UsefulExtension.OffsetValueDic.Add(keyWithIndex, (uint)offsetPosision);
                    }

                    if (!UsefulExtension.OffsetValueDic2.ContainsKey(dispersedKeyWithIndex))
                    {
                        UsefulExtension.OffsetValueDic2.Add(dispersedKeyWithIndex, (uint)arrayOffsetPosision);
                    }

                    index++;
                }
            }
        }
        /// <summary>
        /// Records where every string entry's content ID and dispersed ID were written. Entries are
        /// numbered in the order UsedStringTableDic is walked, which must match the order
        /// AddContextStringId used to fill the arrays. Example: base 1000 with three entries gives
        /// content offsets 1000, 1004, 1008 and dispersed offsets 1012, 1016, 1020.
        /// </summary>
        void AddCacheStringPosition(IStructBase shareBase, long StartWritePosition)
        {
            var data = (ShareStringTab)shareBase;
            var startPosition = StartWritePosition;
            var longCount = data._stringId.Length;
            // Each uint takes 4 bytes, so the dispersed-ID array begins 4 * _stringId.Length after
            // the base.
            var arrayLongCount = startPosition + longCount * 4;
            int index = 0;
            foreach (var key in UsefulExtension.UsedStringTableDic.Keys)
            {
                var tableKey = key;
                foreach (var stringId in UsefulExtension.UsedStringTableDic[key])
                {
                    // Keys join the table key and the decimal ID with a hash sign, so equal IDs in
                    // different tables stay separate.
                    string keyWithIndex = tableKey + "#" + stringId.StringContentId.ToString();
                    string dispersedKeyWithIndex = tableKey + "#" + stringId.StringDispersedId.ToString();

                    var offsetPosision = startPosition + index * 4;
                    var arrayOffsetPosision = arrayLongCount + index * 4;

                    // First occurrence wins: a key that is already present keeps its earlier
                    // offset and is not added again.
                    if (!UsefulExtension.OffsetValueDic.ContainsKey(keyWithIndex))
                    {
                        UsefulExtension.OffsetValueDic.Add(keyWithIndex, (uint)offsetPosision);
                    }

                    if (!UsefulExtension.OffsetValueDic2.ContainsKey(dispersedKeyWithIndex))
                    {
                        UsefulExtension.OffsetValueDic2.Add(dispersedKeyWithIndex, (uint)arrayOffsetPosision);
                    }

                    index++;
                }
            }
        }

        /// <summary>
        /// Writes the content IDs, then the dispersed IDs, back to back: the same block WriteCore
        /// emits after _plc.
        /// </summary>
        void AddSpy(System.IO.BinaryWriter writer)
        {
            foreach (var id in _shareTab._stringId)
            {
                writer.Write(id);
            }
            foreach (var id in _shareTab._stringArrayId)
            {
                writer.Write(id);
            }
        }
        /// <summary>
        /// Flattens every list in UsedStringTableDic into two parallel arrays, where entry i of
        /// both comes from the same string ID object. An empty table gives two empty arrays, so the
        /// ID block adds no bytes.
        /// </summary>
        void AddContextStringId()
        {
            //USE下で、ひとかたまりになっている。StringID/StringTable、これは共通にしておきましょ。
            this._shareTab = new ShareStringTab();

            List<uint> ids = new List<uint>();
            List<uint> arrayIds = new List<uint>();

            foreach (var stringIdtables in UsefulExtension.UsedStringTableDic.Values)
            {
                foreach (var strId in stringIdtables)
                {
                    ids.Add(strId.StringContentId);
                    arrayIds.Add(strId.StringDispersedId);
                }
            }
            _shareTab._stringId = ids.ToArray();
            _shareTab._stringArrayId = arrayIds.ToArray();
        }
    }

    [Serializable]
    public partial class ShareStringTab : StructBase
    {
        public string _shareKey;
        public uint[] _stringId;
        public uint[] _stringArrayId;

        /// <summary>
        /// Both ID arrays go out as relative references from this table's start, content IDs first;
        /// each lambda writes one whole array.
        /// </summary>
        public override void Write(System.IO.BinaryWriter writer, WriteContext context)
        {
            base.Write(writer, context);

            var relativeReferences = new RelativeReferenceWriter(writer, StartWritePosition);

            relativeReferences.AddReference(() =>
            {
                foreach (var id in this._stringId)
                {
                    writer.Write(id);
                }
            });

            relativeReferences.AddReference(() =>
            {
                foreach (var id in this._stringArrayId)
                {
                    writer.Write(id);
                }
            });

            relativeReferences.WriteReferences();
        }
    }
}
