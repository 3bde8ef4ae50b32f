using System;
namespace SegmentBuilders
{
    /// <summary>
    ///     Defines a type that has a build method.
    /// </summary>
    internal abstract class SegmentBuilderBase : SegmentBuilding.ISegmentBuilder
    {
        /// <summary>
        ///     build
        /// </summary>
        /// <param name="startSeg">
        ///     The <see
        ///     cref="ChecksummedSection" />
        /// </param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void Build(ChecksummedSection startSeg)
        {
            // Derived builders are expected to call this first so a null section is rejected
            // before any segment data is written.
            if (startSeg == null)
            {
                throw new System.ArgumentNullException("startSeg");
            }
        }
        /// <summary>
        /// The constructor is protected so only derived builders can create an instance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected SegmentBuilderBase()
        {
        }
    }
}
