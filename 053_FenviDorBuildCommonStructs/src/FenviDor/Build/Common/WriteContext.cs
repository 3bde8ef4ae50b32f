/*
 * Tracks the end of a build write. A caller sets the language start once, then calls one of the
 * completion methods. That method fixes the total size, may sum the bytes from the language start,
 * and raises WriteCompleted.
 */
using System;
using System.IO;
using System.Linq;

using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common {
    public class WriteContext {
        /// <summary>
        /// Both completion methods share this flag, so each context can complete only once.
        /// </summary>
        private bool _isCompleted;
        private long _totalSize;
        private bool _isLanaguageStartPositionSetted;
        private long _lanaguageStartPosition;
        private uint _checkSum;

        public StartSeg StartSeg { get; private set; }

        public DeviceLabelStartSeg DeviceLabelStartSeg { get; private set; }

        public long TotalSize {
            get {
                if (!_isCompleted) { throw new InvalidOperationException("Not Completed yet."); }
                return _totalSize;
            }
        }

        public long LanaguageStartPosition {
            get {
                if (!_isLanaguageStartPositionSetted) { throw new InvalidOperationException("LanaguageStartPosition Not Be Setted yet."); }
                return _lanaguageStartPosition; 
            }
            private set {
                _lanaguageStartPosition = value; 
            }
        }

        public BinaryWriter Writer { get; private set; }

        public uint CheckSum {
            get {
                if (!_isCompleted) { throw new InvalidOperationException("Not Completed yet."); }
                return _checkSum;
            }
        }

        public event EventHandler WriteCompleted;

        private void OnWriteCompleted() {
            var handler = WriteCompleted;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only the segment is checked. The writer is stored as given and read later for the size
        /// and checksum.
        /// </summary>
        public WriteContext(StartSeg startSeg, BinaryWriter writer) {
            if (startSeg == null) {
                throw new ArgumentNullException("startSeg");
            }
            StartSeg = startSeg;
            Writer = writer;
        }

        public WriteContext(DeviceLabelStartSeg startSeg, BinaryWriter writer) {
            if (startSeg == null) {
                throw new ArgumentNullException("startSeg");
            }
            DeviceLabelStartSeg = startSeg;
            Writer = writer;
        }

        public void NotifyWriteCompleted() {
            if (_isCompleted) {
                throw new InvalidOperationException("NotifyWriteCompleted Already Invoked.");
            }
            if (!_isLanaguageStartPositionSetted) {
                throw new InvalidOperationException("LanaguageStartPosition not be setted yet.");
            }
            _isCompleted = true;
            // The stream must be at the end of the output here, because that position becomes the
            // total size.
            _totalSize = Writer.BaseStream.Position;
            _checkSum = GetCheckSum();
            // Handlers run synchronously after the fields are set, so they can read TotalSize and
            // CheckSum.
            OnWriteCompleted();
        }

        internal void SetLanaguageStartPosition(long position) {
            if (_isLanaguageStartPositionSetted) {
                throw new InvalidOperationException("LanaguageStartPosition Already Setted.");
            }
            _isLanaguageStartPositionSetted = true;
            LanaguageStartPosition = position;
        }

        /// <summary>
        /// Sums bytes with unsigned wraparound; for example, bytes 255, 1 and 2 give 258. The cast
        /// to int keeps the summed range under 2 GiB. The shared stream is left just after the last
        /// byte read.
        /// </summary>
        private uint GetCheckSum() {
            var reader = new BinaryReader(Writer.BaseStream);
            reader.BaseStream.Position = LanaguageStartPosition;
            var buf = reader.ReadBytes((int)(_totalSize - LanaguageStartPosition));
            return buf.Aggregate<byte, uint>(0, (current, b) => current + b);
        }

        public void NotifyDeviceLabelStartSegCompleted() {
            if (_isCompleted) {
                throw new InvalidOperationException("NotifyWriteCompleted Already Invoked.");
            }
            // This method needs no language start and computes no checksum, so CheckSum then
            // returns 0.
            _isCompleted = true;
            _totalSize = Writer.BaseStream.Position;
            OnWriteCompleted();
        }
    }
}
