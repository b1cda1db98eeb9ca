/*
 * Round-trip tests for ConfigSerializer's XML, covering a whole preset (StorageItem) and a single
 * controller's ConfigItem array. There are also tests for rejected input and for
 * StorageItem.FindByInputType. Config builds a small two-item mapping that varies only in its
 * analog key. AssertSameConfig compares mappings field by field, because deserialized items are
 * new objects.
 */
using SharpDX.DirectInput;
using Xunit;

namespace gamepad_map.Tests
{
    public class PresetXmlTests
    {
        /// <summary>
        /// Both items are built fresh on every call, so the slots of a preset never share
        /// instances.
        /// </summary>
        static ConfigItem[] Config(Key key)
        {
            return new[]
            {
                new ConfigItem(ConfigInputTypes.LeftThumbUp, ConfigOutputTypes.AnalogKey, key),
                new ConfigItem(ConfigInputTypes.ButtonA, ConfigOutputTypes.MouseButtonLeft, Key.None),
            };
        }

        /// <summary>
        /// The comparison is by position, so order must survive serialization as well as content.
        /// </summary>
        static void AssertSameConfig(ConfigItem[] expected, ConfigItem[] actual)
        {
            Assert.Equal(expected.Length, actual.Length);
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.Equal(expected[i].InputType, actual[i].InputType);
                Assert.Equal(expected[i].OutputType, actual[i].OutputType);
                Assert.Equal(expected[i].AssignedKey, actual[i].AssignedKey);
            }
        }

        [Fact]
        public void PresetSurvivesSerializePresetAndDeserializePreset()
        {
            // Each of the five controller slots gets a different key, so a slot swapped during the
            // round trip would fail.
            var item = new StorageItem("Racing", Config(Key.W), Config(Key.A), Config(Key.S), Config(Key.D), Config(Key.NumberPad8), 3);

            // SerializePreset produces the text that DeserializePreset reads back; the two must
            // stay symmetric.
            var copy = ConfigSerializer.DeserializePreset(ConfigSerializer.SerializePreset(item));

            Assert.Equal("Racing", copy.Name);
            Assert.Equal(3, copy.SelectedController);
            AssertSameConfig(item.ConfigItemsAny, copy.ConfigItemsAny);
            AssertSameConfig(item.ConfigItems0, copy.ConfigItems0);
            AssertSameConfig(item.ConfigItems1, copy.ConfigItems1);
            AssertSameConfig(item.ConfigItems2, copy.ConfigItems2);
            AssertSameConfig(item.ConfigItems3, copy.ConfigItems3);
        }

        [Fact]
        public void ControllerConfigSurvivesSerializeControllerAndDeserializeController()
        {
            var config = Config(Key.Up);

            AssertSameConfig(config, ConfigSerializer.DeserializeController(ConfigSerializer.SerializeController(config)));
        }

        [Fact]
        public void MalformedNullOrOtherShapedTextDeserializesToNull()
        {
            // A preset with its four numbered slots null still serializes, which makes valid
            // preset XML for the cross-type check below.
            var presetXml = ConfigSerializer.SerializePreset(new StorageItem("Media", Config(Key.W), null, null, null, null, 0));
            var controllerXml = ConfigSerializer.SerializeController(Config(Key.W));

            // The expected null covers each failure case in turn: truncated XML, null text, and
            // XML of the other shape. For example, controller XML given to the preset reader is
            // rejected rather than read as an empty preset.
            Assert.Null(ConfigSerializer.DeserializePreset("<StorageItem><Name>"));
            Assert.Null(ConfigSerializer.DeserializePreset(null));
            Assert.Null(ConfigSerializer.DeserializePreset(controllerXml));
            Assert.Null(ConfigSerializer.DeserializeController("not xml"));
            Assert.Null(ConfigSerializer.DeserializeController(null));
            Assert.Null(ConfigSerializer.DeserializeController(presetXml));
        }

        [Fact]
        public void FindByInputTypeReturnsTheFirstMatchOrNull()
        {
            var first = new ConfigItem(ConfigInputTypes.ButtonB, ConfigOutputTypes.KeyPress, Key.B);
            // ButtonB appears twice, so Assert.Same shows that the first match by reference wins
            // over the later one.
            var config = new[] { new ConfigItem(ConfigInputTypes.ButtonA), first, new ConfigItem(ConfigInputTypes.ButtonB) };

            Assert.Same(first, StorageItem.FindByInputType(config, ConfigInputTypes.ButtonB));
            Assert.Null(StorageItem.FindByInputType(config, ConfigInputTypes.ButtonX));
            // A null config array gives null rather than throwing.
            Assert.Null(StorageItem.FindByInputType(null, ConfigInputTypes.ButtonA));
        }
    }
}
