/*
 * Animation direction enum and two interfaces: size-limiter parameters and read-only animation
 * settings.
 */
namespace FenviDor.Hmi.Components
{
    /// <summary>
    /// LeftToRight is zero, so a default direction is left to right.
    /// </summary>
    public enum GraphicsAnimationDirectionType
    {
        LeftToRight=0,
        RightToLeft,
        TopToBottom,
        BottomToTop,
    }
    public interface IComponentSizeLimiterParameter
    {
        bool ToTruncate { get; }

        bool UsingAnimation { get; }

        GraphicsAnimationDirectionType AnimationDirectionType { get; }
    }
    /// <summary>
    /// Read-only animation: a use flag, a direction, and Step and Speed as plain ints.
    /// </summary>
    public interface IReadonlyGraphicsAnimation
    {
        bool IsUsedAnimation { get; }
        GraphicsAnimationDirectionType AnimationDirectionType { get; }
        int Step { get; }
        int Speed { get; }
    }
}
