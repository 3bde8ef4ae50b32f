/*
 * Turns a gallery description into the argument set for the native gallery routines in FGL.dll,
 * asks the library for the gallery's output rect, and renders the gallery into a 32-bit bitmap.
 * GetFGLGalleryFuncParam builds an FGLGalleryFuncParam and hands back the GraphParam objects it
 * created, which the caller disposes after drawing. GetGalleryBitmapSource chains the steps: it
 * builds the parameters at origin (0, 0), measures the result with FGLGetGalleryRect, allocates a
 * bitmap of that size and draws into its buffer. A missing FGL.dll is rethrown as
 * FsDllNotFoundException.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Imaging;
using Torvoto.Annotations;
using Torvoto.FsDataException;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Services.Fs;
using System.Diagnostics;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Functions
{
    public class DrawGallery
    {
        #region DllImport

        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int FGLDrawGallery(TRect rt, int gWd, int gHt,
            int[] ids, TGraphItm[] gs, int nGs,
            ref DspBuf dsp);
        [DllImport("FGL.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern TRect FGLGetGalleryRect(TRect rt, int gWd, int gHt, int[] ids, TGraphItm[] gs, int nGs);

        #endregion
        public static FGLGalleryFuncParam GetFGLGalleryFuncParam(Rect rt, GalleryParam galleryParam, Nullable<TShadow> extendedShadow, out GraphParam[] gsToDispose)
        {
            return GetFGLGalleryFuncParam(rt.X, rt.Y, rt.Width, rt.Height, galleryParam, extendedShadow, out gsToDispose);
        }
        /// <summary>
        /// Returns null without throwing when there are no items or when the raw bounds round to a
        /// non-positive width or height; gsToDispose is then an empty array.
        /// </summary>
        public static FGLGalleryFuncParam GetFGLGalleryFuncParam(double x, double y, double width, double height, GalleryParam galleryParam, Nullable<TShadow> extendedShadow, out GraphParam[] gsToDispose)
        {
            //默认值
            gsToDispose = new GraphParam[0];
            var rt = new TRect(x, y, width, height);
            if (galleryParam.GraphItems == null) throw new ArgumentNullException("graphItems");
            // The items are copied to a list once, so the count and the loop below see the same
            // sequence.
            var graphItems = galleryParam.GraphItems.ToList();
            if (graphItems.Count <= 0)
            {
                return null;
            }
            var gWd = galleryParam.RawBounds.Width.SafeRoundToInt32();
            if (gWd <= 0)
            {

                LoggingService.Debug("图库宽度<=0。");
                return null;
            }
            var gHt = galleryParam.RawBounds.Height.SafeRoundToInt32();
            if (gHt <= 0)
            {
                LoggingService.Debug("图库高度<=0。");

                return null;
            }

            var nGs = graphItems.Count;
            var ids = new int[nGs];
            gsToDispose = new GraphParam[nGs];
            var gs = new TGraphItm[nGs];
            int i = 0;

            // Items are scaled from the gallery's raw size to the requested size, so a raw width
            // of 100 drawn at 250 gives scalumX 2.5. The divisors are positive here because raw
            // sizes that round to 0 or less returned above.
            var scalumX = width / galleryParam.RawBounds.Width;
            var scalumY = height / galleryParam.RawBounds.Height;
            foreach (var item in graphItems)
            {
                // Item1 becomes the native id, and Item2 produces the GraphParam whose GraphItm
                // struct is passed to native code. The GraphParam itself is kept in gsToDispose at
                // the same index.
                ids[i] = (int)item.Item1;
                var graphParam = item.Item2.GetGraphParam(scalumX, scalumY, extendedShadow);
                gsToDispose[i] = graphParam;
                gs[i] = graphParam.GraphItm;
                i++;
            }
            return new FGLGalleryFuncParam()
            {
                Count = nGs,
                GHt = gHt,
                GraghItems = gs,
                GWd = gWd,
                Ids = ids,
                RawRect = rt
            };
        }

        /// <summary>
        /// Asks the native library for the rect the gallery occupies; GetGalleryBitmapSource uses
        /// that rect as the bitmap size.
        /// </summary>
        public static TRect FGLGetGalleryRect(FGLGalleryFuncParam param)
        {
            try
            {
                return FGLGetGalleryRect(param.RawRect, param.GWd, param.GHt,
                    param.Ids, param.GraghItems, param.Count);
            }
            catch (Exception e)
            {
                if (e is DllNotFoundException)
                {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }
                throw;
            }
            
        }

        public static void FGLDrawGallery(FGLGalleryFuncParam param, DspBuf dsp)
        {
            try
            {
                FGLDrawGallery(param.RawRect, param.GWd, param.GHt,
                            param.Ids, param.GraghItems, param.Count, ref dsp);
            }
            catch (Exception e)
            {
                if (e is DllNotFoundException)
                {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }
                throw;
            }
            
        }

        /// <summary>
        /// Returns null when no parameters could be built, including when the first item is a
        /// PictureGraphItem with no ImageData. In that case dsRect keeps the value from
        /// TRect(width, height).
        /// </summary>
        public static BitmapSource GetGalleryBitmapSource(double width, double height,
            [NotNull]GalleryParam galleryParam, Nullable<TShadow> extendedShadow, out TRect dsRect)
        {
            if (galleryParam == null) throw new ArgumentNullException("galleryParam");
            var dstRect = new TRect(width, height);
            dsRect = dstRect;
            GraphParam[] graphParams = null;
            FGLGalleryFuncParam param = null;
            try
            {
                if (galleryParam.GraphItems.Count > 0)
                {
                    // Only the first item is checked: a picture item without image data skips the
                    // gallery entirely.
                    var pg = galleryParam.GraphItems[0].Item2 as PictureGraphItem;
                    if (pg != null)
                    {
                        if (pg.ImageData != null)
                        {
                            param = GetFGLGalleryFuncParam(0, 0, width, height, galleryParam, extendedShadow, out graphParams);
                        }
                    }
                    else
                    {
                        param = GetFGLGalleryFuncParam(0, 0, width, height, galleryParam, extendedShadow, out graphParams);
                    }
                }
                else
                {
                    param = GetFGLGalleryFuncParam(0, 0, width, height, galleryParam, extendedShadow, out graphParams);
                }
                if (param == null)
                {
                    return null;
                }

                // dsRect is updated to the measured rect so callers learn the size of the returned
                // bitmap.
                dstRect = FGLGetGalleryRect(param);
                dsRect = dstRect;
                return BitmapHelper.GetBitmapSource(dstRect.Width, dstRect.Height, t =>
                {
                    // The buffer callback receives the pixel memory t. The DspBuf describes that
                    // memory as 32 bits per pixel over the measured rect, matching the size passed
                    // to GetBitmapSource.
                    var dspBuf = new DspBuf
                    {
                        _rt = dstRect,
                        _colorBits = 32,
                        _buf = t
                    };
                    FGLDrawGallery(param.RawRect, param.GWd, param.GHt,
                        param.Ids, param.GraghItems, param.Count, ref dspBuf);
                });
            }
            catch (Exception e)
            {
                if (e is DllNotFoundException)
                {
                    throw new FsDllNotFoundException { DllPath = AppDomain.CurrentDomain.BaseDirectory + "FGL.dll" };
                }
                throw;
            }
            finally
            {
                // The GraphParams are disposed on every exit path, once GetBitmapSource has
                // returned or thrown.
                if (graphParams != null)
                {
                    foreach (var item in graphParams)
                    {
                        item.Dispose();
                    }
                }

            }
        }
    }
    /// <summary>
    /// Holds the arguments shared by FGLGetGalleryRect and FGLDrawGallery. Count must equal the
    /// lengths of Ids and GraghItems, as GetFGLGalleryFuncParam sets them.
    /// </summary>
    public class FGLGalleryFuncParam
    {
        public TRect RawRect { get; set; }
        public int GWd { get; set; }
        public int GHt { get; set; }
        public int[] Ids { get; set; }
        public TGraphItm[] GraghItems { get; set; }
        public int Count { get; set; }
    }
}
