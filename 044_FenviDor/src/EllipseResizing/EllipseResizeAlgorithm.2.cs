/*
 * Declares an ellipse algorithm type that adds no drawing logic of its own and exposes static,
 * non-inlined helpers that forward to library calls: double comparison, square root, NaN test,
 * alignment-point lookup and bound recomputation. The static constructor calls InitializeStatics
 * before any static member is first used, so the diagnostics library initializer runs once, ahead
 * of the first helper call. InitializeDependencies is separate and runs the boot loader only when
 * a caller invokes it. None of the helpers touch instance state.
 */
using System.Windows;
using System.Windows.Controls;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
namespace EllipseResizing
{
    #region 椭圆绘制四个象限准确的绘制算法

    internal class EllipseResizeAlgorithm :
        global::FenviDor.GraphicsDesigner.Algorithm.
            EllipseGraphicAlgorithm
        {
            private double rootEstimate;
            /// <summary>
            /// The runtime runs this before the first static member access or instance creation; if
            /// the initializer throws, later uses of the type fail with
            /// TypeInitializationException.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static EllipseResizeAlgorithm()
            {
                InitializeStatics();
            }
            [global::System.Runtime.CompilerServices.MethodImpl(
               global::System.Runtime.CompilerServices.MethodImplOptions.
                   NoInlining)]
            internal static void
               InitializeDependencies()
            {
                // The static constructor does not call this method, so boot-loader setup happens
                // only when some caller invokes it explicitly.
                global::Startup.BootLoader.Initialize();
            }
            [global::System.Runtime.CompilerServices.MethodImpl(
               global::System.Runtime.CompilerServices.MethodImplOptions.
                   NoInlining)]
            internal static bool AlwaysTrue()
            {
                // Returns a fixed constant; NoInlining keeps it a real method call rather than a
                // literal folded into the caller.
                return true;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(
               global::System.Runtime.CompilerServices.MethodImplOptions.
                   NoInlining)]
            internal static bool AlwaysFalse()
            {
                // Same as AlwaysTrue but with the opposite constant.
                return false;
            }
            [global::System.Runtime.CompilerServices
               .MethodImpl(global::System
                   .Runtime.CompilerServices.MethodImplOptions.
                   NoInlining)]
            internal static bool AreDoublesClose(double a, double b)
            {
                // Delegates to DoubleUtil.AreClose instead of using ==, so the comparison rule is
                // whatever that utility defines.
                return global::Torvoto.Presentation.DoubleUtil.AreClose(a, b);
            }
            [global::System.Runtime.CompilerServices.MethodImpl(
               global::System.Runtime.CompilerServices.MethodImplOptions.
                   NoInlining)]
            internal static double SquareRoot(double a)
            {
                // Math.Sqrt gives NaN for negative input, which IsNotANumber can then detect, for
                // example SquareRoot(-4) yields NaN.
                return global::System.Math.Sqrt(a);
            }
            [global::System.Runtime.CompilerServices
               .MethodImpl(global::System
                   .Runtime.CompilerServices.MethodImplOptions.
                   NoInlining)]
            internal static bool IsNotANumber(double a)
            {
                return double.IsNaN(a);
            }
            [global::System.Runtime.CompilerServices
               .MethodImpl(global::System
                   .Runtime.CompilerServices.MethodImplOptions.
                   NoInlining)]
            internal static global::System.Windows.Point GetAlignmentPoint(
               global::ICSharpCode.WpfDesign.PlacementAlignment a)
            {
                // Pure pass-through: the point returned depends only on the alignment value given.
                return global::AlignmentCalculator.GetAlignmentPoint(
                    a);
            }
            [global::System.Runtime.CompilerServices.MethodImpl(
               global::System.Runtime.CompilerServices.MethodImplOptions.
                   NoInlining)]
            internal static global::System.Windows.Rect
               ComputeNewBound(
               global::System.Windows.Rect originBound,
               global::System.Windows.Point relativeFixedPt,
               object a,
               global::System.Windows.Size newSize)
            {
                // The untyped argument is cast to GraphicParam here, so an argument of another
                // type throws InvalidCastException at this call.
                return global::FenviDor
                   .GraphicsDesigner
                   .Algorithm.
                   GraphicAlgorithm.GetNewBound(originBound, relativeFixedPt,
                    (global::FenviDor.GraphicsDesigner.Presentation
                       .Shapes.GraphicParam)a, newSize);
            }
            [global::System.Runtime.CompilerServices.MethodImpl(
               global::System.Runtime.CompilerServices.MethodImplOptions.
                   NoInlining)]
            internal static void
               InitializeStatics()
            {
                // Reached through the static constructor, which makes this the first code run for
                // the type.
                global::Diagnostics.LibraryInitializer.
                    Initialize();
            }
        }

    #endregion 椭圆绘制四个象限准确的绘制算法
}
