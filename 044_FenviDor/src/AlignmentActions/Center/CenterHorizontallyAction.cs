/*
 * Computes the move that centers design items horizontally within the root item of the design
 * surface. GetOffset takes a bounding rectangle from a geometry helper and the width of the root
 * item, reached through the context, and returns a purely horizontal vector. Either constructor
 * passes the items to the base class, and Run builds an action from a collection supplied by
 * AlignmentService and hands it to Apply.
 */
using System.Runtime.CompilerServices;
using AlignmentActions.Center;
using AlignmentActions.Right;

namespace AlignmentActions.Center {
    internal class CenterHorizontallyAction : UouR9LBW7bt2N5C8tSt.Rlm5fqB33Kv26awEsZv {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Run() {
            CenterHorizontallyAction.Apply(new CenterHorizontallyAction(dS7G2VrGkMIygTaK9of.AlignmentService.Jx2m2LyUmm()));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Apply(object action) {
            ((dS7G2VrGkMIygTaK9of.AlignmentService)action).Ahcr86lPP9();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CenterHorizontallyAction(System.Collections.Generic.ICollection<ICSharpCode.WpfDesign.DesignItem> items)
          : base(items) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CenterHorizontallyAction(ICSharpCode.WpfDesign.DesignItem item)
          : base(item) {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override System.Windows.Vector GetOffset() {
            System.Windows.Rect bounds = APDTXKKGYmGjcpiT8F.GeometryHelper.g0bROeYRc7(this.mrAmNgWr6C());
            double rootWidth = CenterHorizontallyAction.GetItemWidth(CenterHorizontallyAction.GetRootItem(CenterHorizontallyAction.GetContext((object)this)));
            double offsetX = (rootWidth - bounds.Width) / 2.0 - bounds.X;
            System.Windows.Vector offset = new System.Windows.Vector(offsetX, 0.0);
            return offset;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetContext(object action) {
            return ((dS7G2VrGkMIygTaK9of.AlignmentService)action).D7NrGAPc9o();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRootItem(object context) {
            return (object)((ICSharpCode.WpfDesign.DesignContext)context).RootItem;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetItemWidth(object item) {
            return FenviDor.GraphicsDesigner.DesignItemExtension.zcS2t27jh((ICSharpCode.WpfDesign.DesignItem)item);
        }

        protected override string DisplayName {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get {
                return "${res:水平居中}";
            }
        }
    }
}
