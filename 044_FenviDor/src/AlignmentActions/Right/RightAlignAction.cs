/*
 * Computes the move that lines up the right edge of design items with a reference rectangle; the
 * primary item and the item collection go to the base class. Run builds the action from items
 * supplied by AlignmentService and passes it to Apply.
 */
using System.Runtime.CompilerServices;
using AlignmentActions.Right;
using AlignmentActions.Center;

namespace AlignmentActions.Right {
    internal class RightAlignAction : Cmgh7bV0yWfCtAW9uZ7.ASKmsnVrGwL9vSk8Twc {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Run() {
            RightAlignAction.Apply((object)new RightAlignAction((ICSharpCode.WpfDesign.DesignItem)RightAlignAction.GetPrimaryItem(), dS7G2VrGkMIygTaK9of.AlignmentService.JCvmxqh7g1()));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RightAlignAction(ICSharpCode.WpfDesign.DesignItem primaryItem, System.Collections.Generic.ICollection<ICSharpCode.WpfDesign.DesignItem> items)
          : base(primaryItem, items) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPrimaryItem() {
            return dS7G2VrGkMIygTaK9of.AlignmentService.nTTm4dKki1();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Apply(object action) {
            ((dS7G2VrGkMIygTaK9of.AlignmentService)action).Ahcr86lPP9();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override System.Windows.Vector GetOffset(System.Windows.Rect reference, System.Windows.Rect bounds) {
            double offsetX = reference.Right - bounds.Right;
            System.Windows.Vector offset = new System.Windows.Vector(offsetX, 0.0);
            return offset;
        }

        protected override string DisplayName {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return "${res:右对齐}";
            }
        }
    }
}
