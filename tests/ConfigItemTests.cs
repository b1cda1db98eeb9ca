/*
 * xUnit theories that pin how ConfigItem classifies gamepad inputs and how it words its outputs
 * and keys for display. Each test builds one item through a constructor and checks a single
 * method's result against inline data. No test shares state with another.
 */
using SharpDX.DirectInput;
using Xunit;

namespace gamepad_map.Tests
{
    public class ConfigItemTests
    {
        /// <summary>
        /// The four rows give one input of each kind: a stick direction is both analog and
        /// directional, a trigger is only analog, a D-pad button is only directional, and a face
        /// button is neither.
        /// </summary>
        [Theory]
        [InlineData(ConfigInputTypes.LeftThumbUp, true, true)]
        [InlineData(ConfigInputTypes.RightTrigger, true, false)]
        [InlineData(ConfigInputTypes.ButtonDPadLeft, false, true)]
        [InlineData(ConfigInputTypes.ButtonA, false, false)]
        public void SticksAreAnalogAndDirectionalTriggersOnlyAnalogDPadOnlyDirectional(ConfigInputTypes inputType, bool isAnalog, bool isDirectional)
        {
            var item = new ConfigItem(inputType);

            Assert.Equal(isAnalog, item.IsAnalog());
            Assert.Equal(isDirectional, item.IsDirectional());
        }

        /// <summary>
        /// With Key.None, both key outputs give an empty string. AnalogKey adds " (Analog)" to the
        /// key name. The mouse rows show that mouse outputs ignore the key: MouseMoveLeft with W
        /// still reads "Move Mouse Left".
        /// </summary>
        [Theory]
        [InlineData(ConfigOutputTypes.KeyPress, Key.None, "")]
        [InlineData(ConfigOutputTypes.AnalogKey, Key.None, "")]
        [InlineData(ConfigOutputTypes.KeyPress, Key.W, "W")]
        [InlineData(ConfigOutputTypes.AnalogKey, Key.W, "W (Analog)")]
        [InlineData(ConfigOutputTypes.MouseMoveLeft, Key.W, "Move Mouse Left")]
        [InlineData(ConfigOutputTypes.MouseMoveUp, Key.None, "Move Mouse Up")]
        [InlineData(ConfigOutputTypes.MouseMoveRight, Key.None, "Move Mouse Right")]
        [InlineData(ConfigOutputTypes.MouseMoveDown, Key.None, "Move Mouse Down")]
        [InlineData(ConfigOutputTypes.MouseScrollLeft, Key.None, "Scroll Left")]
        [InlineData(ConfigOutputTypes.MouseScrollUp, Key.None, "Scroll Up")]
        [InlineData(ConfigOutputTypes.MouseScrollRight, Key.None, "Scroll Right")]
        [InlineData(ConfigOutputTypes.MouseScrollDown, Key.None, "Scroll Down")]
        [InlineData(ConfigOutputTypes.MouseButtonLeft, Key.None, "Left Mouse Button")]
        [InlineData(ConfigOutputTypes.MouseButtonMiddle, Key.None, "Middle Mouse Button")]
        [InlineData(ConfigOutputTypes.MouseButtonRight, Key.None, "Right Mouse Button")]
        public void OutputMappingStringDescribesTheOutput(ConfigOutputTypes outputType, Key key, string expected)
        {
            // The input type is held fixed, so only the output type and key can change the string.
            var item = new ConfigItem(ConfigInputTypes.LeftThumbLeft, outputType, key);

            Assert.Equal(expected, item.GetOutputMappingString());
        }

        /// <summary>
        /// D1 maps to the bare digit and NumberPad8 to spaced words. W has no special wording, so
        /// it expects the enum name as it stands.
        /// </summary>
        [Theory]
        [InlineData(Key.D1, "1")]
        [InlineData(Key.NumberPad8, "Number Pad 8")]
        [InlineData(Key.W, "W")]
        public void AssignedKeyStringIsReadableAndFallsBackToTheKeyName(Key key, string expected)
        {
            var item = new ConfigItem(ConfigInputTypes.ButtonA, ConfigOutputTypes.KeyPress, key);

            Assert.Equal(expected, item.GetAssignedKeyString());
        }
    }
}
