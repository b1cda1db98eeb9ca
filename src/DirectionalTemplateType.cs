/*
 * Declares five DirectionalTemplateType values. ArrowKeys is 0 and the default.
 */
namespace gamepad_map
{
    public enum DirectionalTemplateType
    {
        ArrowKeys,
        AsdwKeys,
        NumberPad,
        MouseMove,
        MouseScroll,
    }
}
