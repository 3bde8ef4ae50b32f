using System;
using System.Collections.Generic;
using System.IO;
using Torvoto.Annotations;
using FenviDor.Asynchronous;

namespace DeferredWriting
{
    /// <summary>
    ///     Rezerwuje miejsca na przesunięcia obiektów i uzupełnia je, gdy obiekty zostaną zapisane.
    /// </summary>
    internal class DeferredWriter
    {
        // Zapisywacz, do którego kierowana jest generacja.
        private readonly BinaryWriter m_Writer;

        // Pozycja, względem której liczone są przesunięcia.
        private readonly long m_BasePosition;

        // Oczekujące zapisy wraz z pozycją zarezerwowanego miejsca.
        private readonly IList<Tuple<Action, long>> m_Pending;

        public DeferredWriter([NotNull] BinaryWriter writer, long basePosition)
        {
            if (writer == null)
                throw new ArgumentNullException("writer");

            m_Writer = writer;
            m_BasePosition = basePosition;
            m_Pending = new List<Tuple<Action, long>>();
        }

        /// <summary>
        ///     Rezerwuje miejsce na przesunięcie danego obiektu i kolejkuje jego zapis.
        /// </summary>
        public void QueueReference([CanBeNull] SavableObject reference, [NotNull] SerializationContext context)
        {
            // Placeholder of four zero bytes. A null reference leaves it as 0 and queues nothing;
            // otherwise Position - 4 records where the placeholder starts.
            m_Writer.Write(0);
            if (reference != null)
            {
                m_Pending.Add(new Tuple<Action, long>(
                    () => reference.Serialize(m_Writer, context),
                    m_Writer.BaseStream.Position - 4L));
            }
        }

        /// <summary>
        ///     Rezerwuje miejsce na przesunięcie danego obiektu i kolejkuje jego zapis z postępem.
        /// </summary>
        public void QueueReferenceWithProgress(
            [CanBeNull] SavableObject reference,
            [NotNull] SerializationContext context,
            [NotNull] IProgressMonitor progressMonitor)
        {
            m_Writer.Write(0);
            if (reference != null)
            {
                m_Pending.Add(new Tuple<Action, long>(
                    () => reference.Serialize(m_Writer, context, progressMonitor),
                    m_Writer.BaseStream.Position - 4L));
            }
        }

        /// <summary>
        ///     Rezerwuje miejsce na przesunięcie i kolejkuje daną akcję zapisu.
        /// </summary>
        public void QueueAction(Action action)
        {
            if (action == null)
                throw new ArgumentNullException("action");

            // Unlike the reference methods, the action is always queued, so this placeholder is
            // always patched.
            m_Writer.Write(0);
            m_Pending.Add(new Tuple<Action, long>(action, m_Writer.BaseStream.Position - 4L));
        }

        /// <summary>
        ///     Zapisuje oczekujące obiekty i uzupełnia zarezerwowane przesunięcia.
        /// </summary>
        public void FlushPending()
        {
            // Entries run in queue order. Each one patches its placeholder and then writes its
            // object at the position just stored. Queuing onto this writer from inside an action
            // modifies the list and makes the foreach throw.
            foreach (var pending in m_Pending)
            {
                uint position = WriterPositions.PositionReader.GetPosition(m_Writer);
                m_Writer.BaseStream.Position = pending.Item2;
                // The stored value is relative to the base. With base 100 and the object starting
                // at 164, the placeholder holds 64. Convert.ToInt32 throws OverflowException if
                // the difference does not fit in an int.
                m_Writer.Write(Convert.ToInt32(position - m_BasePosition));
                // Seek back to the position read before patching, so the object is written at the
                // offset just stored rather than over the placeholder.
                m_Writer.BaseStream.Position = position;
                pending.Item1();
            }
        }
    }
}
