/*
 * Turns a graphics object's animation settings into a ScrollInf record, or into null when the
 * object does not use animation. The object is cast to IReadonlyGraphicsAnimation on every access,
 * so passing any other type throws InvalidCastException. Each of the four supported directions
 * gets its own code in _flag, along with the object's step and speed converted to uint. Any other
 * direction throws instead of returning a record.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components;
using System;

namespace AnimationScrollMapping
{
    internal static class AnimationScrollBuilder
    {
        public static ScrollInf CreateScrollInfo(this Object gam )
        {
            // Stays null when IsUsedAnimation is false, so callers get null rather than an empty
            // record for a graphic without animation.
            ScrollInf scrollInf = null;

            if (((IReadonlyGraphicsAnimation)gam).IsUsedAnimation)
            {
                switch (((IReadonlyGraphicsAnimation)gam).AnimationDirectionType)
                {
                    case GraphicsAnimationDirectionType.TopToRight:
                        {
                            scrollInf = new ScrollInf();
                            // Direction codes are TopToRight 0, TopToLeft 1, BottomToTop 2 and
                            // BottomToLeft 3, each ORed into _flag of the ScrollInf just created.
                            scrollInf._flag |= 0x0000;
                            // Convert.ToUInt32 throws OverflowException when Step is negative or
                            // too large for uint, and the Speed line below behaves the same way.
                            scrollInf._step = Convert.ToUInt32(((IReadonlyGraphicsAnimation)gam).Step);
                            scrollInf._speed = Convert.ToUInt32(((IReadonlyGraphicsAnimation) gam).Speed);
                            break;
                        }
                    case GraphicsAnimationDirectionType.TopToLeft:
                        {
                            scrollInf = new ScrollInf();
                            scrollInf._flag |= 0x0001;
                            scrollInf._step = Convert.ToUInt32(((IReadonlyGraphicsAnimation)gam).Step);
                            scrollInf._speed = Convert.ToUInt32(((IReadonlyGraphicsAnimation) gam).Speed);
                            break;
                        }
                    case GraphicsAnimationDirectionType.BottomToTop:
                        {
                            scrollInf = new ScrollInf();
                            scrollInf._flag |= 0x0002;
                            scrollInf._step = Convert.ToUInt32(((IReadonlyGraphicsAnimation)gam).Step);
                            scrollInf._speed = Convert.ToUInt32(((IReadonlyGraphicsAnimation) gam).Speed);
                            break;
                        }
                    case GraphicsAnimationDirectionType.BottomToLeft:
                        {
                            scrollInf = new ScrollInf();
                            scrollInf._flag |= 0x0003;
                            scrollInf._step = Convert.ToUInt32(((IReadonlyGraphicsAnimation)gam).Step);
                            scrollInf._speed = Convert.ToUInt32(((IReadonlyGraphicsAnimation) gam).Speed);
                            break;
                        }

                    // Any direction outside the four listed cases aborts the whole conversion, and
                    // the message names the offending value.
                    default:
                        throw new InvalidOperationException("AnimationDirectionType类型异常:" + ((IReadonlyGraphicsAnimation) gam).AnimationDirectionType.ToString());
                }
            }

            return scrollInf;
        }
    }


}
