/*
 * Nine keypad pop-up positions, grouped Left, Center, Right and each split Up, Center, Down;
 * Center_Center is 4.
 */
namespace FenviDor.Hmi.Components.Parts.NumericCharPart {
    public enum KeyPopPosition {
        Left_Up,
        Left_Center,
        Left_Down,
        Center_Up,
        Center_Center,
        Center_Down,
        Right_Up,
        Right_Center,
        Right_Down,
    }
}
