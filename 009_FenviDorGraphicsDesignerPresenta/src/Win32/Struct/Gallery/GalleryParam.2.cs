/*
 * Packs text, line, shape, chart, meter and picture parameters into a single block of unmanaged
 * memory that native code reaches through GetPtr. Each static Set...Param factory fills or
 * receives a parameter struct, allocates exactly its marshalled size with AllocHGlobal and copies
 * the struct in. From then on the block belongs to the returned object until Dispose frees it.
 * Dispose is implemented explicitly, so callers need a using statement or a cast to IDisposable,
 * and GetPtr returns IntPtr.Zero afterwards.
 */
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
    using System;
    using System.Runtime.InteropServices;

#pragma warning disable 168

    /// <summary>
    /// An instance made with new rather than a factory holds no block, and its GetPtr returns
    /// IntPtr.Zero.
    /// </summary>
    public class GalleryParam : IDisposable
    {
        /// <summary>
        /// Start of the owned unmanaged block. It is IntPtr.Zero until a factory sets it and again
        /// after Dispose, which is how Dispose knows whether there is anything to free.
        /// </summary>
        private IntPtr ptr;

        /// <summary>
        /// Copies each text argument into the same-named field of a NeuRunningUnit.TTextPrm, then
        /// marshals that struct into a new block.
        /// </summary>
        public static GalleryParam SetTextParam(
            /* 装载图库的属性 */uint flag,
            /* 图符的平移距离（用户坐标） */int cx, int cy,
            /* 图符的旋转角度 */int rAng,
            /* 图符的参考点（用户坐标） */int rx, int ry,
            /* 图符的外框（用户坐标） */TRect rt,
            /* 参考高度(参考字号，用户坐标) */int stdHt,
            /* 字体属性 */TFont ft,
            /* 字体文件（路径+名称） */string fontFile,
            /* 用户坐标系的缩放因子 */double scaleX, double scaleY,
            /* 从参考字号得到的缩放比 */double sHt, double sWd,
            /* 用户坐标系的等比因子 */double mulSize,
            /* 字体原始的宽度，高度 */int ftWd, int ftHt, int flag1)
        {
            var prms = new GalleryParam();
            var prm = new NeuRunningUnit.TTextPrm
            {
                _flag = flag,
                _cx = cx,
                _cy = cy,
                _rAng = rAng,
                _rx = rx,
                _ry = ry,
                _rt = rt,
                _fontFile = fontFile,
                _ft = ft,
                _scaleX = scaleX,
                _scaleY = scaleY,
                _sHt = sHt,
                _sWd = sWd,
                _mulSize = mulSize,
                _ftWd = ftWd,
                _ftHt = ftHt,
                _stdHt = stdHt,
                _flag1 = flag1
            };

            // The block is sized to the marshalled size of TTextPrm. fDeleteOld is false because
            // the freshly allocated memory holds no earlier structure whose contents could be
            // released.
            prms.ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NeuRunningUnit.TTextPrm)));
            Marshal.StructureToPtr(prm, prms.ptr, false);
            return prms;
        }

        /// <summary>
        /// Overload that takes a ready-built TLinePrm and copies it as given.
        /// </summary>
        public static GalleryParam SetPolyLineParam(uint flag, TLinePrm prm)
        {
            var prms = new GalleryParam();
            prms.ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TLinePrm)));
            Marshal.StructureToPtr(prm, prms.ptr, false);
            return prms;
        }

        /// <summary>
        /// Copies a caller-built DisChart into a block sized for DisChart.
        /// </summary>
        public static GalleryParam SetChartParam(uint flag, DisChart prm)
        {
            var prms = new GalleryParam();
            prms.ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(DisChart)));
            Marshal.StructureToPtr(prm, prms.ptr, false);
            return prms;
        }

        /// <summary>
        /// _pts holds the raw address of pnt[0], so the caller must keep pnt pinned and alive for
        /// as long as native code reads the block. nPts is stored as passed, not taken from
        /// pnt.Length.
        /// </summary>
        public static GalleryParam SetPolyLineParam(uint flag, TBrush brh, int cx, int cy, int rAng, int rx, int ry, TRect rt, TPoint[] pnt, int nPts)
        {
            var prms = new GalleryParam();
            var prm = new TLinePrm
            {
                _brh = brh,
                _cx = cx,
                _cy = cy,
                _rAng = rAng,
                _rx = rx,
                _ry = ry,
                _rt = rt,
                _nPts = nPts,
                _pts = Marshal.UnsafeAddrOfPinnedArrayElement(pnt, 0)
            };

            prms.ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TLinePrm)));
            Marshal.StructureToPtr(prm, prms.ptr, false);

            return prms;
        }

        /// <summary>
        /// Copies a caller-built TMeterSet into a block sized for it.
        /// </summary>
        public static GalleryParam SetMeterParam(uint flag, TMeterSet prm)
        {
            var prms = new GalleryParam();
            prms.ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TMeterSet)));
            Marshal.StructureToPtr(prm, prms.ptr, false);

            return prms;
        }

        /// <summary>
        /// The block holds only a TRectPrm made from rt.
        /// </summary>
        public static GalleryParam SetRectParam(uint flag, TBrush brh, int cx, int cy, int rAng, int rx, int ry, TRect rt)
        {
            var prms = new GalleryParam();
            var prm = new TRectPrm
            {
                _rt = rt,
            };
            prms.ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TRectPrm)));
            Marshal.StructureToPtr(prm, prms.ptr, false);

            return prms;
        }

        /// <summary>
        /// Ellipses reuse the TRectPrm layout, so the block holds just the rt rectangle.
        /// </summary>
        public static GalleryParam SetEllipseParam(uint flag, TBrush brh, int cx, int cy, int rAng, int rx, int ry, TRect rt)
        {
            var prms = new GalleryParam();
            var prm = new TRectPrm
            {
                _rt = rt,
            };
            prms.ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TRectPrm)));
            Marshal.StructureToPtr(prm, prms.ptr, false);

            return prms;
        }

        /// <summary>
        /// Fills TArcPrm, whose explicit layout puts rt at offset 0 and arc at offset 8 within 12
        /// declared bytes.
        /// </summary>
        public static GalleryParam SetArcParam(uint flag, TBrush brh, int cx, int cy, int rAng, int rx, int ry, TRect rt, TArc arc)
        {
            var prms = new GalleryParam();
            var prm = new TArcPrm
            {
                _rt = rt,
                _arc = arc
            };
            prms.ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TArcPrm)));
            Marshal.StructureToPtr(prm, prms.ptr, false);

            return prms;
        }

        /// <summary>
        /// As in the polyline overload, _pts is the raw address of pnt[0], so pnt must stay pinned
        /// while the block is in use.
        /// </summary>
        public static GalleryParam SetPolygonParam(uint flag, TBrush brh, int cx, int cy, int rAng, int rx, int ry, TRect rt, TPoint[] pnt, int nPts)
        {
            var prms = new GalleryParam();
            var prm = new TPolygPrm
            {
                _nPts = nPts,
                _pts = Marshal.UnsafeAddrOfPinnedArrayElement(pnt, 0),
                _rt = rt
            };

            prms.ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TPolygPrm)));
            Marshal.StructureToPtr(prm, prms.ptr, false);
            return prms;
        }

        /// <summary>
        /// The image and mask DspBuf values are copied by value into TPicPrm at offsets 8 and 24.
        /// </summary>
        public static GalleryParam SetSimplePicParam(uint flag, int cx, int cy, int rAng, int rx, int ry, TRect rt, DspBuf buf, DspBuf msk)
        {
            var prms = new GalleryParam();
            var prm = new TPicPrm
            {
                _buf = buf,
                _msk = msk,
                _rt = rt,
            };

            prms.ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TPicPrm)));
            Marshal.StructureToPtr(prm, prms.ptr, false);
            return prms;
        }

        /// <summary>
        /// Marshals a default TRectPrm, so every field of its rectangle is zero.
        /// </summary>
        public static GalleryParam SetLocusParam(uint flag, double scaleX, double scaleY)
        {
            var prms = new GalleryParam();
            var prm = new TRectPrm();
            prms.ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TRectPrm)));
            Marshal.StructureToPtr(prm, prms.ptr, false);
            return prms;
        }

        /// <summary>
        /// Copies a caller-built TmSets into a block sized for TmSets.
        /// </summary>
        public static GalleryParam SetScaleParam(uint flag, TBrush brh, int cx, int cy, int rAng, int rx, int ry, TRect rt, TmSets prm)
        {
            var prms = new GalleryParam();
            prms.ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TmSets)));
            Marshal.StructureToPtr(prm, prms.ptr, false);
            return prms;
        }

        /// <summary>
        /// Returns the block address without copying. It becomes invalid once Dispose runs, so it
        /// must not be kept beyond this object's lifetime.
        /// </summary>
        public IntPtr GetPtr()
        {
            return this.ptr;
        }

        #region Implement IDispose

        /// <summary>
        /// Checks for zero before freeing and clears the field afterwards, so a second Dispose call
        /// frees nothing.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (this.ptr != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this.ptr);
                this.ptr = IntPtr.Zero;
            }
        }

        #endregion
    }

#pragma warning restore 168
}
