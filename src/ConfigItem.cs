/*
 * Describes one gamepad input binding: which controller input it covers, what kind of keyboard or
 * mouse output it produces, and which DirectInput key that output uses when it is a key. The
 * constructor that takes only an input type picks the output kind from IsAnalog. Sticks and
 * triggers start as analog keys, every other input starts as a plain key press, and both start
 * with no key set. IsAnalog and IsDirectional classify the input, and three string methods turn
 * the input, the output and the key into display text, with GetOutputMappingString calling
 * GetAssignedKeyString for key outputs. Public fields and an empty constructor let XmlSerializer
 * store arrays of these items.
 */
using System;
using SharpDX.DirectInput;

namespace gamepad_map
{
    /// <summary>
    /// Instances are plain mutable records: nothing checks that OutputType suits InputType, so any
    /// output kind can be paired with any input.
    /// </summary>
    public class ConfigItem
    {
        #region Construction

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to rebuild items when reading XML; it
        /// leaves all three fields at their type defaults.
        /// </summary>
        public ConfigItem()
        {

        }

        /// <summary>
        /// Chooses the output kind from the input, so a new binding on a stick direction or trigger
        /// starts as an analog key and anything else starts as a key press, both unbound.
        /// </summary>
        public ConfigItem(ConfigInputTypes inputType)
        {
            try
            {
                InputType = inputType;
                // IsAnalog reads InputType, so InputType must be assigned on the line above first.
                // Example: LeftTrigger gives AnalogKey, ButtonA gives KeyPress.
                OutputType = IsAnalog() ? ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;
                AssignedKey = Key.None;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Sets all three fields exactly as given, with no check that the output kind fits the
        /// input, for example a mouse output on a trigger.
        /// </summary>
        public ConfigItem(ConfigInputTypes inputType, ConfigOutputTypes outputType, Key assignedKey)
        {
            try
            {
                InputType = inputType;
                OutputType = outputType;
                AssignedKey = assignedKey;
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The controller input this item binds; IsAnalog, IsDirectional and GetInputTypeString all
        /// switch on it.
        /// </summary>
        public ConfigInputTypes InputType;

        /// <summary>
        /// Output kind; AnalogKey and KeyPress display AssignedKey, while the mouse kinds ignore it
        /// when building display text.
        /// </summary>
        public ConfigOutputTypes OutputType;

        /// <summary>
        /// DirectInput key for key outputs; Key.None means unassigned and shows as an empty mapping
        /// string.
        /// </summary>
        public Key AssignedKey;

        #endregion

        #region Methods

        /// <summary>
        /// Returns true for the eight thumbstick directions and both triggers. D-pad directions and
        /// all buttons, including the stick clicks, return false, and the input-only constructor
        /// uses this result to choose AnalogKey.
        /// </summary>
        public bool IsAnalog()
        {
            try
            {
                switch (this.InputType)
                {
                    case ConfigInputTypes.LeftThumbLeft:
                    case ConfigInputTypes.LeftThumbUp:
                    case ConfigInputTypes.LeftThumbRight:
                    case ConfigInputTypes.LeftThumbDown:
                    case ConfigInputTypes.RightThumbLeft:
                    case ConfigInputTypes.RightThumbUp:
                    case ConfigInputTypes.RightThumbRight:
                    case ConfigInputTypes.RightThumbDown:
                    // Triggers count as analog here even though IsDirectional excludes them.
                    case ConfigInputTypes.LeftTrigger:
                    case ConfigInputTypes.RightTrigger:
                        {
                            return true;
                        }

                    // Every other input, including any value with no case, is treated as not
                    // analog.
                    default:
                        {
                            return false;
                        }
                }
            }
            catch (Exception)
            {

            }

            return false;
        }

        /// <summary>
        /// Returns true for the eight thumbstick directions and the four D-pad buttons. Triggers
        /// are analog but not directional, and D-pad buttons are directional but not analog, so
        /// this method and IsAnalog agree only on the thumbstick directions.
        /// </summary>
        public bool IsDirectional()
        {
            try
            {
                switch (this.InputType)
                {
                    case ConfigInputTypes.LeftThumbLeft:
                    case ConfigInputTypes.LeftThumbUp:
                    case ConfigInputTypes.LeftThumbRight:
                    case ConfigInputTypes.LeftThumbDown:
                    case ConfigInputTypes.RightThumbLeft:
                    case ConfigInputTypes.RightThumbUp:
                    case ConfigInputTypes.RightThumbRight:
                    case ConfigInputTypes.RightThumbDown:
                    case ConfigInputTypes.ButtonDPadLeft:
                    case ConfigInputTypes.ButtonDPadUp:
                    case ConfigInputTypes.ButtonDPadRight:
                    case ConfigInputTypes.ButtonDPadDown:
                        {
                            return true;
                        }

                    // Triggers, face buttons, shoulders, stick clicks, Start and Back all land
                    // here.
                    default:
                        {
                            return false;
                        }
                }
            }
            catch (Exception)
            {

            }

            return false;
        }

        /// <summary>
        /// Maps each input to a short display label, using the "L-Th" and "R-Th" prefixes for the
        /// sticks. Any value without a case returns null, so callers that show the result must
        /// allow for null.
        /// </summary>
        public string GetInputTypeString()
        {
            try
            {
                switch (this.InputType)
                {
                    case ConfigInputTypes.LeftThumbLeft:
                        {
                            return "L-Th Left";
                        }

                    case ConfigInputTypes.LeftThumbUp:
                        {
                            return "L-Th Up";
                        }

                    case ConfigInputTypes.LeftThumbRight:
                        {
                            return "L-Th Right";
                        }

                    case ConfigInputTypes.LeftThumbDown:
                        {
                            return "L-Th Down";
                        }

                    case ConfigInputTypes.RightThumbLeft:
                        {
                            return "R-Th Left";
                        }

                    case ConfigInputTypes.RightThumbUp:
                        {
                            return "R-Th Up";
                        }

                    case ConfigInputTypes.RightThumbRight:
                        {
                            return "R-Th Right";
                        }

                    case ConfigInputTypes.RightThumbDown:
                        {
                            return "R-Th Down";
                        }

                    // Stick clicks are buttons, so both IsAnalog and IsDirectional return false
                    // for them even though they share the stick prefix.
                    case ConfigInputTypes.ButtonLeftThumb:
                        {
                            return "L-Th Button";
                        }

                    case ConfigInputTypes.ButtonRightThumb:
                        {
                            return "R-Th Button";
                        }

                    case ConfigInputTypes.ButtonLeftShoulder:
                        {
                            return "L-Shoulder";
                        }

                    case ConfigInputTypes.ButtonRightShoulder:
                        {
                            return "R-Shoulder";
                        }

                    // Each trigger has a single label with no direction, matching its single entry
                    // in IsAnalog.
                    case ConfigInputTypes.LeftTrigger:
                        {
                            return "L-Trigger";
                        }

                    case ConfigInputTypes.RightTrigger:
                        {
                            return "R-Trigger";
                        }

                    case ConfigInputTypes.ButtonA:
                        {
                            return "A";
                        }

                    case ConfigInputTypes.ButtonB:
                        {
                            return "B";
                        }

                    case ConfigInputTypes.ButtonX:
                        {
                            return "X";
                        }

                    case ConfigInputTypes.ButtonY:
                        {
                            return "Y";
                        }

                    case ConfigInputTypes.ButtonStart:
                        {
                            return "Start";
                        }

                    case ConfigInputTypes.ButtonBack:
                        {
                            return "Back";
                        }

                    // D-pad labels follow the same Left, Up, Right, Down order as the thumbstick
                    // labels.
                    case ConfigInputTypes.ButtonDPadLeft:
                        {
                            return "D-Pad Left";
                        }

                    case ConfigInputTypes.ButtonDPadUp:
                        {
                            return "D-Pad Up";
                        }

                    case ConfigInputTypes.ButtonDPadRight:
                        {
                            return "D-Pad Right";
                        }

                    case ConfigInputTypes.ButtonDPadDown:
                        {
                            return "D-Pad Down";
                        }

                    // Unlisted inputs give null rather than the enum name, unlike
                    // GetAssignedKeyString, which falls back to ToString.
                    default:
                        {
                            return null;
                        }
                }
            }
            catch (Exception)
            {

            }

            return null;
        }

        /// <summary>
        /// Builds the text for the output side of the binding. For key outputs with Key.None the
        /// result is an empty string rather than "None", so an unbound key shows as blank. Mouse
        /// outputs return fixed text and ignore AssignedKey, and an output kind with no case leaves
        /// the switch and returns null.
        /// </summary>
        public string GetOutputMappingString()
        {
            try
            {
                switch (this.OutputType)
                {
                    // Keyboard
                    case ConfigOutputTypes.AnalogKey:
                        {
                            // Example: AssignedKey = Key.NumberPad8 gives "Number Pad 8 (Analog)";
                            // the suffix is the only thing that tells an analog key apart from a
                            // plain press in the text.
                            return (this.AssignedKey == Key.None) ? "" : GetAssignedKeyString() + " (Analog)";
                        }

                    case ConfigOutputTypes.KeyPress:
                        {
                            // Same as the analog case without the suffix; for example,
                            // Key.LeftShift gives "Left Shift".
                            return (this.AssignedKey == Key.None) ? "" : GetAssignedKeyString();
                        }

                    // Mouse | Movement
                    case ConfigOutputTypes.MouseMoveLeft:
                        {
                            // The movement labels name only a direction. No distance is stored in
                            // the item.
                            return "Move Mouse Left";
                        }

                    case ConfigOutputTypes.MouseMoveUp:
                        {
                            return "Move Mouse Up";
                        }

                    case ConfigOutputTypes.MouseMoveRight:
                        {
                            return "Move Mouse Right";
                        }

                    case ConfigOutputTypes.MouseMoveDown:
                        {
                            return "Move Mouse Down";
                        }

                    // Mouse | Wheel
                    case ConfigOutputTypes.MouseScrollLeft:
                        {
                            // The wheel labels use the same four directions as the movement
                            // labels.
                            return "Scroll Left";
                        }

                    case ConfigOutputTypes.MouseScrollUp:
                        {
                            return "Scroll Up";
                        }

                    case ConfigOutputTypes.MouseScrollRight:
                        {
                            return "Scroll Right";
                        }

                    case ConfigOutputTypes.MouseScrollDown:
                        {
                            return "Scroll Down";
                        }

                    // Mouse | Buttons
                    case ConfigOutputTypes.MouseButtonLeft:
                        {
                            return "Left Mouse Button";
                        }

                    case ConfigOutputTypes.MouseButtonMiddle:
                        {
                            return "Middle Mouse Button";
                        }

                    case ConfigOutputTypes.MouseButtonRight:
                        {
                            return "Right Mouse Button";
                        }
                }
            }
            catch (Exception)
            {

            }

            // Reached when OutputType matches no case, because the switch has no default.
            return null;
        }

        /// <summary>
        /// Gives a readable name for AssignedKey. Keys whose enum names are hard to read, such as
        /// D1 or NumberPad7, get spaced or shortened text, and every key without a case falls
        /// through to its enum member name, so Key.Escape gives "Escape". Key.None gives "None"
        /// here, but GetOutputMappingString returns an empty string before it would call this for
        /// that key.
        /// </summary>
        public string GetAssignedKeyString()
        {
            try
            {
                switch (AssignedKey)
                {
                    case Key.None:
                        {
                            return "None";
                        }

                    // The top-row digit keys are named with a D prefix in the enum, and the label
                    // drops it.
                    case Key.D1:
                        {
                            return "1";
                        }

                    case Key.D2:
                        {
                            return "2";
                        }

                    case Key.D3:
                        {
                            return "3";
                        }

                    case Key.D4:
                        {
                            return "4";
                        }

                    case Key.D5:
                        {
                            return "5";
                        }

                    case Key.D6:
                        {
                            return "6";
                        }

                    case Key.D7:
                        {
                            return "7";
                        }

                    case Key.D8:
                        {
                            return "8";
                        }

                    case Key.D9:
                        {
                            return "9";
                        }

                    case Key.D0:
                        {
                            return "0";
                        }

                    // Names made of several words get spaces between the words.
                    case Key.LeftBracket:
                        {
                            return "Left Bracket";
                        }

                    case Key.RightBracket:
                        {
                            return "Right Bracket";
                        }

                    case Key.LeftControl:
                        {
                            return "Left Control";
                        }

                    case Key.LeftShift:
                        {
                            return "Left Shift";
                        }

                    case Key.RightShift:
                        {
                            return "Right Shift";
                        }

                    case Key.LeftAlt:
                        {
                            return "Left Alt";
                        }

                    case Key.NumberLock:
                        {
                            return "Number Lock";
                        }

                    // The number pad cases are listed 7 8 9, 4 5 6, 1 2 3, 0; the order does not
                    // affect the result because each case returns directly.
                    case Key.NumberPad7:
                        {
                            return "Number Pad 7";
                        }

                    case Key.NumberPad8:
                        {
                            return "Number Pad 8";
                        }

                    case Key.NumberPad9:
                        {
                            return "Number Pad 9";
                        }

                    case Key.NumberPad4:
                        {
                            return "Number Pad 4";
                        }

                    case Key.NumberPad5:
                        {
                            return "Number Pad 5";
                        }

                    case Key.NumberPad6:
                        {
                            return "Number Pad 6";
                        }

                    case Key.NumberPad1:
                        {
                            return "Number Pad 1";
                        }

                    case Key.NumberPad2:
                        {
                            return "Number Pad 2";
                        }

                    case Key.NumberPad3:
                        {
                            return "Number Pad 3";
                        }

                    case Key.NumberPad0:
                        {
                            return "Number Pad 0";
                        }

                    // These regional and OEM keys keep their abbreviations, spaced for reading.
                    case Key.Oem102:
                        {
                            return "OEM 102";
                        }

                    case Key.AbntC1:
                        {
                            return "Abnt C1";
                        }

                    case Key.NoConvert:
                        {
                            return "No Convert";
                        }

                    case Key.AbntC2:
                        {
                            return "Abnt C2";
                        }

                    case Key.NumberPadEquals:
                        {
                            return "Number Pad Equals";
                        }

                    // Media and browser keys also get spaced names.
                    case Key.PreviousTrack:
                        {
                            return "Previous Track";
                        }

                    case Key.NextTrack:
                        {
                            return "Next Track";
                        }

                    case Key.NumberPadEnter:
                        {
                            return "Number Pad Enter";
                        }

                    case Key.RightControl:
                        {
                            return "Right Control";
                        }

                    case Key.PlayPause:
                        {
                            return "Play Pause";
                        }

                    case Key.MediaStop:
                        {
                            return "Media Stop";
                        }

                    case Key.VolumeDown:
                        {
                            return "Volume Down";
                        }

                    case Key.VolumeUp:
                        {
                            return "Volume Up";
                        }

                    case Key.WebHome:
                        {
                            return "Web Home";
                        }

                    case Key.NumberPadComma:
                        {
                            return "Number Pad Comma";
                        }

                    case Key.PrintScreen:
                        {
                            return "Print Screen";
                        }

                    case Key.RightAlt:
                        {
                            return "Right Alt";
                        }

                    case Key.PageUp:
                        {
                            return "Page Up";
                        }

                    case Key.PageDown:
                        {
                            return "Page Down";
                        }

                    case Key.LeftWindowsKey:
                        {
                            return "Left Windows Key";
                        }

                    case Key.RightWindowsKey:
                        {
                            return "Right Windows Key";
                        }

                    case Key.WebSearch:
                        {
                            return "Web Search";
                        }

                    case Key.WebFavorites:
                        {
                            return "Web Favorites";
                        }

                    case Key.WebRefresh:
                        {
                            return "Web Refresh";
                        }

                    case Key.WebStop:
                        {
                            return "Web Stop";
                        }

                    case Key.WebForward:
                        {
                            return "Web Forward";
                        }

                    case Key.WebBack:
                        {
                            return "Web Back";
                        }

                    case Key.MyComputer:
                        {
                            return "My Computer";
                        }

                    case Key.MediaSelect:
                        {
                            return "Media Select";
                        }
                }

                // Fallback for any key without a case: the enum member name, unchanged.
                return AssignedKey.ToString();
            }
            catch (Exception)
            {

            }

            // Reached only after an exception has been caught above.
            return null;
        }
        #endregion
    }
}
