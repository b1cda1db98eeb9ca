/*
 * Declares three DirectionalTemplateGroup values. LStick is 0 and the default.
 */
namespace gamepad_map
{
    public enum DirectionalTemplateGroup
    {
        LStick,
        RStick,
        DPad,
    }
}
