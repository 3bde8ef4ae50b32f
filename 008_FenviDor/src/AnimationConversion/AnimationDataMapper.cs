/*
 * Converts an animation object, read through IReadonlyGraphicsAnimation, into a SequenceSection
 * for serialization. ToAnimationData first asks IsAnimationUsed and returns null for an unused
 * animation. Otherwise it fills ThirdValue from the direction, FirstValue from Step and
 * SecondValue from Speed, using the small accessor helpers. Each helper casts its object argument
 * to IReadonlyGraphicsAnimation, so an argument of any other type fails with an
 * InvalidCastException.
 */
namespace AnimationConversion
{
  internal static class AnimationDataMapper
  {
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public static Serialization.Sequences.SequenceSection ToAnimationData(
      this object animation)
    {
      Serialization.Sequences.SequenceSection section = null;
      // An unused animation yields null rather than an empty section, so callers must handle a
      // null result.
      if (!IsAnimationUsed(animation))
      {
        return section;
      }
      section = new Serialization.Sequences.SequenceSection();
      FenviDor.Hmi.Components.GraphicsAnimationDirectionType direction = 
        GetAnimationDirectionType(animation);
      // Each direction maps to a code that is OR-ed into ThirdValue: Reverse 0, Forward 1,
      // ForwardReverse 2, ReverseForward 3. ORing 0 leaves ThirdValue as the new section starts
      // it.
      switch (direction)
      {
        case FenviDor.Hmi.Components.GraphicsAnimationDirectionType.Reverse:
          section.ThirdValue |= 0u;
          break;
        case FenviDor.Hmi.Components.GraphicsAnimationDirectionType.Forward:
          section.ThirdValue |= 1u;
          break;
        case FenviDor.Hmi.Components.GraphicsAnimationDirectionType.ForwardReverse:
          section.ThirdValue |= 2u;
          break;
        case FenviDor.Hmi.Components.GraphicsAnimationDirectionType.ReverseForward:
          section.ThirdValue |= 3u;
          break;
        default:
          // Any direction outside the four cases stops the conversion, and the message appends the
          // direction value, read again from the animation.
          throw new System.InvalidOperationException(
            (string) ConcatText(
              (object) "AnimationDirectionType类型异常:", 
              (object) GetAnimationDirectionType(animation)));
      }
      // Convert.ToUInt32 throws OverflowException for a negative Step or Speed, so a Step of 5
      // becomes 5u while a Step of -1 throws.
      section.FirstValue = 
        ToUInt32Value(
          GetStep(animation));
      section.SecondValue = 
        ToUInt32Value(
          GetSpeed(animation));
      return section;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static bool IsAnimationUsed(object animation) => 
      ((FenviDor.Hmi.Components.IReadonlyGraphicsAnimation) animation).IsUsedAnimation;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static FenviDor.Hmi.Components.GraphicsAnimationDirectionType GetAnimationDirectionType(
      object animation)
    {
      return ((FenviDor.Hmi.Components.IReadonlyGraphicsAnimation) animation).AnimationDirectionType;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static object ConcatText(object first, object second) => 
      string.Concat(first, second);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static int GetStep(object animation) => 
      ((FenviDor.Hmi.Components.IReadonlyGraphicsAnimation) animation).Step;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static uint ToUInt32Value(int value) => 
      System.Convert.ToUInt32(value);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static int GetSpeed(object animation) => 
      ((FenviDor.Hmi.Components.IReadonlyGraphicsAnimation) animation).Speed;
  }
}
