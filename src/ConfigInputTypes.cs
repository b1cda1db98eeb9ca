/*
 * Declares the 25 values of ConfigInputTypes. None comes first, so it has the value 0 and is the
 * default of any unset field of this type.
 */
namespace gamepad_map
{
    public enum ConfigInputTypes
    {
        None,
        LeftThumbRight,
        LeftThumbLeft,
        LeftThumbUp,
        LeftThumbDown,
        RightThumbRight,
        RightThumbLeft,
        RightThumbUp,
        RightThumbDown,
        LeftTrigger,
        RightTrigger,
        ButtonLeftThumb,
        ButtonRightThumb,
        ButtonA,
        ButtonB,
        ButtonX,
        ButtonY,
        ButtonStart,
        ButtonBack,
        ButtonLeftShoulder,
        ButtonRightShoulder,
        ButtonDPadLeft,
        ButtonDPadUp,
        ButtonDPadRight,
        ButtonDPadDown,
    }
}
