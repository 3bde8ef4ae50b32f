/*
 * Converts a static-picture component into build records: a picture record that carries embedded
 * image data, or a gallery record that points to a library graphic. Both paths fill the same
 * nested graph with these parts: bounds shifted by an offset, rotation, an optional visibility
 * condition and an optional dynamic-graph control. Each then attaches a build id and, when
 * enabled, a shadow. The build context must be non-null, and failures inside either build are
 * rethrown as a LocationFrames error that points at the component. Smaller helpers map image types
 * to names and extensions and turn alpha-colour settings into colours.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Media;
using BuildContexts;
using BuildServices;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Shapes;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.StaticPicture;
using LocationState;
using Size = System.Windows.Size;
namespace PictureBuild
{
 internal static class PictureBuildHelpers
 {
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

  public static TCmpPic BuildPicture(this object staticPicture, object buildContext, Size size, Vector offset=default(Vector))
  {
   if(buildContext==null)
   {
    throw new ArgumentNullException("buildContext");
   }
   // Services and device are resolved before the try, so a failure here reaches the caller
   // unchanged rather than as a LocationFrames error.
   HmiServiceContainer services=GetServices(buildContext);
   ILocalDevice device=services.HmiProjectService().GetLocalDevice();
   try
   {
    StaticPictureModel model=(StaticPictureModel)staticPicture;
    var normal=model.NormalInfo;
    // The condition and dynamic controls built here can each be null.
    TCmpPic pic=new TCmpPic
    {
     _graph=new TCloseGraph
     {
      _graph=new TCmpGraph
      {
       _rt=GraphicsLayout.PositionExtensions.GetBoundsOffset(normal.Position,offset),
       _rot=RotateConverters.RotateFlagsExtensions.ToRotateStruct(normal.Rotate),
       _dsp=BuildCondCtrl(staticPicture,buildContext),
       _dyna=BuildDynaGraphCtrl(staticPicture,buildContext)
      }
     }
    };
    // Without image data the record gets no build id and no shadow; only the geometry, condition
    // and dynamic parts are set.
    if(normal.ImageData==null)
    {
     return pic;
    }
    // The requested size, not the model's own bounds, goes into the picture info that GetBuildId
    // receives.
    GraphicImages.PictureInfo info=new GraphicImages.PictureInfo(normal.ImageData,GetPictureModelAlphaColor(staticPicture),size.Width,size.Height,normal.GetPictureMetadata().ImageType,normal.AlphaColor.IsUsePngAlphaChannel);
    pic._id=services.LogService().GetBuildId(info);
    if(normal.Shadow.UseShadow)
    {
     // The shadow colour is converted for the device's colour depth and for the byte order of the
     // current model.
     pic._graph._shd=ShadowFactories.ShadowExtensions.ToShadowStruct(normal.Shadow,device.ColorBits,BuildService.Instance.UseBgrForCurrentModel());
    }
    if(pic._graph._graph._dyna!=null)
    {
     // The rotate position is merged into the dynamic control's flag by reference, so it is
     // written only when a dynamic graph exists.
     RotateBits.RotatePositionWriter.WriteRotatePosition(normal.Rotate.RotatePosition,ref pic._graph._graph._dyna._flag);
    }
    return pic;
   }
   catch(Exception ex)
   {
    ((IBuildContext)buildContext).Logger().Error(ex.Message,ex);
    // After logging, the exception is replaced by a LocationFrames error naming the component's
    // frame and the static-picture normal tab.
    LocationFrames error=new LocationFrames();
    error.ComponentLocationFrame=((ComponentBaseModel)staticPicture).GetLocationFrame();
    error.TabItemLocationFrame=StaticPictureLocationTable.StaticPictureNormal;
    throw error;
   }
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

  private static DynaGraphCtrl BuildDynaGraphCtrl(object staticPicture,object buildContext)
  {
   // Returns null when the model has no dynamic-graph info; _dyna then stays null and BuildPicture
   // skips the rotate-position step.
   object dynamicGraphInfo=((StaticPictureModel)staticPicture).DynamicGraphInfo;
   if(dynamicGraphInfo==null)
   {
    return null;
   }
   HmiServiceContainer services=GetServices(buildContext);
   return DynaGraphs.DynaGraphBuilder.BuildDynaGraph((FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph.DynamicGraphModel)dynamicGraphInfo,services.RegisterTableService(),services.HmiProjectService(),services.AddressLabelService(),services.DeviceTagLibraryService(),services.SessionCache());
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

  private static CondCtrl BuildCondCtrl(object staticPicture,object buildContext)
  {
   var displaySetting=((StaticPictureModel)staticPicture).DisplaySetting;
   // No condition record is built when display settings are absent or always visible; the
   // record then has a null condition.
   if(displaySetting!=null)
   {
    if(displaySetting.VisibilityType!=VisibilityType.Always)
    {
     // Services are fetched only when a condition is actually built.
     HmiServiceContainer services=GetServices(buildContext);
     return CondBuilderHub.ConditionControlBuilder.BuildVisibilityCondition(displaySetting.VisibilityInfo,services.RegisterTableService(),services.HmiProjectService(),services.AddressLabelService(),services.DeviceTagLibraryService(),services.SessionCache());
    }
    return null;
   }
   return null;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

  public static TCmpGallery BuildGallery(this object staticPicture,object buildContext,Vector offset=default(Vector))
  {
   if(buildContext==null)
   {
    throw new ArgumentNullException("buildContext");
   }
   // Unlike BuildPicture, the service lookup is inside the try, and nothing is logged before the
   // LocationFrames error is thrown.
   try
   {
    HmiServiceContainer services=GetServices(buildContext);
    ILocalDevice device=services.HmiProjectService().GetLocalDevice();
    var normal=((StaticPictureModel)staticPicture).NormalInfo;
    TCmpGallery gallery=new TCmpGallery
    {
     _graph=new TCloseGraph
     {
      _graph=new TCmpGraph
      {
       _rt=GraphicsLayout.PositionExtensions.GetBoundsOffset(normal.Position,offset),
       _rot=RotateConverters.RotateFlagsExtensions.ToRotateStruct(normal.Rotate),
       _dsp=BuildCondCtrl(staticPicture,buildContext),
       _dyna=BuildDynaGraphCtrl(staticPicture,buildContext)
      }
     },
     _iState=normal.StatusIndex
    };
    // Gallery ids come from the macro manager, keyed by the graph id and the model's own size
    // rather than by image data.
    gallery._id=services.MacroManager().GetBuildId(normal.GraphId,normal.Position.GetSize(),null);
    if(normal.Shadow.UseShadow)
    {
     gallery._graph._shd=ShadowFactories.ShadowExtensions.ToShadowStruct(normal.Shadow,device.ColorBits,BuildService.Instance.UseBgrForCurrentModel());
    }
    // A graphics-library origin never keeps a status index of -1; it is clamped to 0 so the record always
    // selects a state, while other origins keep -1 as given.
    if(normal.PictureOrigin==PictureOriginType.GraphicsLibrary && gallery._iState==-1)
    {
     gallery._iState=0;
    }
    return gallery;
   }
   catch(Exception)
   {
    LocationFrames error=new LocationFrames();
    error.ComponentLocationFrame=((ComponentBaseModel)staticPicture).GetLocationFrame();
    error.TabItemLocationFrame=StaticPictureLocationTable.StaticPictureNormal;
    throw error;
   }
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

  public static Tuple<GraphicsType,IGraphParamGenerator> CreatePictureGraphItem(this object staticPictureInfo,Vector offset)
  {
   // Works on StaticPictureInfo rather than StaticPictureModel; the draw parameters carry only
   // shadow and rotation, and the rectangle is the native bounds shifted by the offset.
   StaticPictureInfo info=(StaticPictureInfo)staticPictureInfo;
   return new Tuple<GraphicsType,IGraphParamGenerator>(
    GraphicsType.StaticPicture,
    new PictureGraphItem(
     GalleryService.CreateDrawPrm(null,null,info.NormalInfo.Shadow,null,info.NormalInfo.Rotate,null,null,false,false),
     GraphicsLayout.PositionExtensions.GetNativeRectOffset(info.NormalInfo.Position,offset),
     info.NormalInfo.ImageData,
     info.NormalInfo.AlphaColor.IsUsePngAlphaChannel,
     MediaHelper.ConvertTo(GetPictureInfoAlphaColor(staticPictureInfo))));
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

  public static PicPrm CreatePicPrm(object data,ImageType imageType,Color? alphaColor,Int32 colorBits,Boolean useAlphaChannel)
  {
   // _flag starts at 1; the value 2 is added only when an alpha colour is given, together with the
   // converted colour in _tc.
   PicPrm i=new PicPrm
   {
    _flag=1,Mark=GetImageTypeName(imageType)
   };
   // data must be a string; Encoding.ASCII turns every non-ASCII character into '?'.
   Byte[] o=Encoding.ASCII.GetBytes((String)data);
   i.Data=o;
   if(alphaColor.HasValue)
   {
    // The colour passes through its string form, for example "#FFFF0000", before ColorHelper
    // converts it for the given colour bits and alpha-channel flag.
    i._flag|=2;i._tc=ColorHelper.ToColor(alphaColor.Value.ToString(),colorBits,useAlphaChannel);
   }
   return i;
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

  public static String GetImageTypeName(ImageType imageType)
  {
   // Only four types map; any other throws InvalidOperationException, which also stops
   // CreatePicPrm for that type. Bmp maps to the two-letter "BM", while the others use three
   // letters.
   switch(imageType)
   {
    case ImageType.Jpeg:
    return "JPG";
    case ImageType.Bmp:
    return "BM";
    case ImageType.Gif:
    return "GIF";
    case ImageType.Png:
    return "PNG";
    default:
    throw new InvalidOperationException("目前只支持：Jpeg、Bmp、Gif、Png格式的图片。");
   }
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

  public static String GetImageFileExtension(ImageType imageType)
  {
   // Covers the same four types as GetImageTypeName and throws the same way for others, so both
   // switches must change together when a type is added.
   switch(imageType)
   {
    case ImageType.Jpeg:
    return ".jpg";
    case ImageType.Bmp:
    return ".bmp";
    case ImageType.Gif:
    return ".gif";
    case ImageType.Png:
    return ".png";
    default:
    throw new InvalidOperationException("目前只支持：Jpeg、Bmp、Gif、Png格式的图片。");
   }
  }

  /// <summary>
  /// Reads the alpha settings from a model; GetPictureInfoAlphaColor does the same for
  /// StaticPictureInfo, and both share ParseAlphaColor.
  /// </summary>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

  public static Color? GetPictureModelAlphaColor(this object staticPicture)
  {
   StaticPictureModel model=(StaticPictureModel)staticPicture;
   return ParseAlphaColor(model.NormalInfo.AlphaColor.IsUseSpecifyColor,model.NormalInfo.AlphaColor.SpecifyColor);
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

  public static Color? GetPictureInfoAlphaColor(this object staticPictureInfo)
  {
   StaticPictureInfo info=(StaticPictureInfo)staticPictureInfo;
   return ParseAlphaColor(info.NormalInfo.AlphaColor.IsUseSpecifyColor,info.NormalInfo.AlphaColor.SpecifyColor);
  }

  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]

  public static Color? ParseAlphaColor(Boolean useSpecifyColor,object specifyColor)
  {
   // When the specify-colour option is off, the stored colour is ignored and null means no alpha
   // colour, so CreatePicPrm leaves the value 2 out of _flag.
   if(!useSpecifyColor)
   {
    return null;
   }
   // specifyColor must be a string that the WPF ColorConverter accepts, such as "#FF00FF00" or
   // "Red"; otherwise ConvertFromString throws.
   return (Color?)ColorConverter.ConvertFromString((String)specifyColor);
  }

  private static HmiServiceContainer GetServices(object buildContext)
  {
   // Every service lookup casts the context to IBuildContext, so any other object fails here with
   // InvalidCastException.
   return ((IBuildContext)buildContext).Services;
  }
 }
}
