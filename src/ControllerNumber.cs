/*
 * Gives each ControllerNumber an explicit value from 0 to 4, so AnyController is the default.
 */
namespace gamepad_map
{
    public enum ControllerNumber
    {
        AnyController = 0,
        Controller1 = 1,
        Controller2 = 2,
        Controller3 = 3,
        Controller4 = 4
    }
}
