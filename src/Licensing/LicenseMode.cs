/*
 * Lists the three license modes. Trial is 0, so it is the default, and ValidateCode returns it
 * whenever neither target pair accepts the code.
 */
namespace gamepad_map.Licensing
{
    public enum LicenseMode
    {
        Trial,
        Standard,
        Vlk
    }
}
