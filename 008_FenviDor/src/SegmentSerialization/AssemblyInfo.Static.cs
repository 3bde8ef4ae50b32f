using System;
using System.IO;
using System.Linq;

namespace SegmentSerialization
{
	internal class StreamSegmentWriter
	{
		private bool completed;

		private Segment segment;

		private LinkedSegment linkedSegment;

		private long endPosition;

		private bool startPositionSet;

		private long startPosition;

		private BinaryWriter writer;

		private uint checksum;

		public event EventHandler Completed;

		public Segment Segment
		{
			get { return this.segment; }
			private set { this.segment = value; }
		}

		public LinkedSegment LinkedSegment
		{
			get { return this.linkedSegment; }
			private set { this.linkedSegment = value; }
		}

		public long EndPosition
		{
			get
			{
				if (!this.completed)
				{
					throw new InvalidOperationException("Not Completed yet.");
				}
				return this.endPosition;
			}
		}

		public long StartPosition
		{
			get
			{
				if (!this.startPositionSet)
				{
					throw new InvalidOperationException("LanaguageStartPosition Not Be Setted yet.");
				}
				return this.startPosition;
			}
			private set { this.startPosition = value; }
		}

		public BinaryWriter Writer
		{
			get { return this.writer; }
			private set { this.writer = value; }
		}

		public uint Checksum
		{
			get
			{
				if (!this.completed)
				{
					throw new InvalidOperationException("Not Completed yet.");
				}
				return this.checksum;
			}
		}

		public StreamSegmentWriter(Segment startSegment, BinaryWriter writer)
		{
			if (startSegment == null)
			{
				throw new ArgumentNullException("startSeg");
			}
			this.Segment = startSegment;
			this.Writer = writer;
		}

		public StreamSegmentWriter(LinkedSegment startSegment, BinaryWriter writer)
		{
			if (startSegment == null)
			{
				throw new ArgumentNullException("startSeg");
			}
			this.LinkedSegment = startSegment;
			this.Writer = writer;
		}

		private void OnCompleted()
		{
			EventHandler handler = this.Completed;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		internal void NotifyWriteCompleted()
		{
			if (this.completed)
			{
				throw new InvalidOperationException("NotifyWriteCompleted Already Invoked.");
			}
			if (!this.startPositionSet)
			{
				throw new InvalidOperationException("LanaguageStartPosition not be setted yet.");
			}
			this.completed = true;
			// The end must be captured before the checksum read moves the stream position.
			this.endPosition = this.Writer.BaseStream.Position;
			this.checksum = this.ComputeChecksum();
			// Raised after the end and checksum are stored, so handlers can read both.
			this.OnCompleted();
		}

		/// <summary>
		/// The start can be set only once per instance.
		/// </summary>
		internal void SetStartPosition(long position)
		{
			if (this.startPositionSet)
			{
				throw new InvalidOperationException("LanaguageStartPosition Already Setted.");
			}
			this.startPositionSet = true;
			this.StartPosition = position;
		}

		/// <summary>
		/// Reads back through the writer's own stream, so the bytes must already be written and the
		/// stream must be readable and seekable. Disposing this reader would close that shared
		/// stream.
		/// </summary>
		private uint ComputeChecksum()
		{
			BinaryReader reader = new BinaryReader(this.Writer.BaseStream);
			reader.BaseStream.Position = this.StartPosition;
			// The sum wraps modulo 2^32 in the default unchecked context; bytes 0x01 and 0xFF give
			// 256. A segment longer than int.MaxValue bytes does not fit the cast. The read leaves
			// the stream at endPosition again.
			return reader.ReadBytes((int)(this.endPosition - this.StartPosition)).Aggregate(0u, (current, b) => current + b);
		}

		/// <summary>
		/// Unlike NotifyWriteCompleted, this needs no start position and computes no checksum, so
		/// Checksum then returns 0.
		/// </summary>
		public void CompleteWrite()
		{
			if (this.completed)
			{
				throw new InvalidOperationException("NotifyWriteCompleted Already Invoked.");
			}
			this.completed = true;
			this.endPosition = this.Writer.BaseStream.Position;
			this.OnCompleted();
		}
	}
}
