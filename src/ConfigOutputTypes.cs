/*
 * Declares the 13 values of ConfigOutputTypes. KeyPress is first, so it is 0 and the default of
 * any unset field of this type.
 */
namespace gamepad_map
{
    public enum ConfigOutputTypes
    {
        KeyPress,
        AnalogKey,
        MouseMoveLeft,
        MouseMoveUp,
        MouseMoveRight,
        MouseMoveDown,
        MouseScrollLeft,
        MouseScrollUp,
        MouseScrollRight,
        MouseScrollDown,
        MouseButtonLeft,
        MouseButtonMiddle,
        MouseButtonRight,
    }
}
