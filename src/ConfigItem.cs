using System;
using AssignableKeys = SharpDX.DirectInput.Key;

namespace gamepad_map
{
    /// <summary>
    /// One mapping from a controller input to a keyboard or mouse output. Its public fields are the
    /// elements XmlSerializer reads from and writes to the preset XML.
    /// </summary>
    public class ConfigItem
    {
        #region Construction

        /// <summary>
        /// Required by XmlSerializer. InputType, OutputType and AssignedKey keep their enum
        /// defaults until they are set.
        /// </summary>
        public ConfigItem()
        {

        }

        /// <summary>
        /// Picks a default output from the input kind. Stick directions and triggers start as
        /// AnalogKey and everything else starts as KeyPress, both with no key assigned. IsAnalog
        /// reads InputType, so InputType must be set on the line before it.
        /// </summary>
        public ConfigItem(ConfigInputTypes inputType)
        {
            try
            {
                InputType = inputType;
                OutputType = IsAnalog() ? ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;
                AssignedKey = AssignableKeys.None;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Sets all three fields exactly as given. Nothing checks that the output type suits the
        /// input, so an analog output can be given to a plain button.
        /// </summary>
        public ConfigItem(ConfigInputTypes inputType, ConfigOutputTypes outputType, AssignableKeys assignedKey)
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

        public ConfigInputTypes InputType;

        public ConfigOutputTypes OutputType;

        public AssignableKeys AssignedKey;

        #endregion

        #region Methods

        /// <summary>
        /// True only for the eight stick directions and the two triggers, which are the inputs that
        /// report a range rather than on or off. D-pad directions are not counted here.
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
                    case ConfigInputTypes.LeftTrigger:
                    case ConfigInputTypes.RightTrigger:
                        {
                            return true;
                        }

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
        /// True for stick and D-pad directions. Triggers are analog but not directional, so this
        /// set and IsAnalog overlap only on the stick directions.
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
        /// Short label for the input shown in the mapping list. Any InputType not listed here
        /// returns null, so a new enum member needs a case added here to get a label.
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
        /// Text describing what the input does. A key output with no key assigned gives an empty
        /// string, so an unassigned row shows blank rather than "None". An OutputType with no case
        /// falls out of the switch and returns null.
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
                            // The suffix tells analog key mappings apart from plain key presses
                            // that use the same key.
                            return (this.AssignedKey == AssignableKeys.None) ? "" : GetAssignedKeyString() + " (Analog)";
                        }

                    case ConfigOutputTypes.KeyPress:
                        {
                            return (this.AssignedKey == AssignableKeys.None) ? "" : GetAssignedKeyString();
                        }

                    // Mouse | Movement
                    case ConfigOutputTypes.MouseMoveLeft:
                        {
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

            return null;
        }

        /// <summary>
        /// Readable name for the assigned key. Only keys whose enum name reads poorly have a case.
        /// Every other key, such as a letter, falls back to its enum name, so W is shown as "W".
        /// </summary>
        public string GetAssignedKeyString()
        {
            try
            {
                switch (AssignedKey)
                {
                    // Reached only by direct calls, because GetOutputMappingString checks for None
                    // before calling this method.
                    case AssignableKeys.None:
                        {
                            return "None";
                        }

                    case AssignableKeys.D1:
                        {
                            return "1";
                        }

                    case AssignableKeys.D2:
                        {
                            return "2";
                        }

                    case AssignableKeys.D3:
                        {
                            return "3";
                        }

                    case AssignableKeys.D4:
                        {
                            return "4";
                        }

                    case AssignableKeys.D5:
                        {
                            return "5";
                        }

                    case AssignableKeys.D6:
                        {
                            return "6";
                        }

                    case AssignableKeys.D7:
                        {
                            return "7";
                        }

                    case AssignableKeys.D8:
                        {
                            return "8";
                        }

                    case AssignableKeys.D9:
                        {
                            return "9";
                        }

                    case AssignableKeys.D0:
                        {
                            return "0";
                        }

                    case AssignableKeys.LeftBracket:
                        {
                            return "Left Bracket";
                        }

                    case AssignableKeys.RightBracket:
                        {
                            return "Right Bracket";
                        }

                    case AssignableKeys.LeftControl:
                        {
                            return "Left Control";
                        }

                    case AssignableKeys.LeftShift:
                        {
                            return "Left Shift";
                        }

                    case AssignableKeys.RightShift:
                        {
                            return "Right Shift";
                        }

                    case AssignableKeys.LeftAlt:
                        {
                            return "Left Alt";
                        }

                    case AssignableKeys.NumberLock:
                        {
                            return "Number Lock";
                        }

                    case AssignableKeys.NumberPad7:
                        {
                            return "Number Pad 7";
                        }

                    case AssignableKeys.NumberPad8:
                        {
                            return "Number Pad 8";
                        }

                    case AssignableKeys.NumberPad9:
                        {
                            return "Number Pad 9";
                        }

                    case AssignableKeys.NumberPad4:
                        {
                            return "Number Pad 4";
                        }

                    case AssignableKeys.NumberPad5:
                        {
                            return "Number Pad 5";
                        }

                    case AssignableKeys.NumberPad6:
                        {
                            return "Number Pad 6";
                        }

                    case AssignableKeys.NumberPad1:
                        {
                            return "Number Pad 1";
                        }

                    case AssignableKeys.NumberPad2:
                        {
                            return "Number Pad 2";
                        }

                    case AssignableKeys.NumberPad3:
                        {
                            return "Number Pad 3";
                        }

                    case AssignableKeys.NumberPad0:
                        {
                            return "Number Pad 0";
                        }

                    case AssignableKeys.Oem102:
                        {
                            return "OEM 102";
                        }

                    case AssignableKeys.AbntC1:
                        {
                            return "Abnt C1";
                        }

                    case AssignableKeys.NoConvert:
                        {
                            return "No Convert";
                        }

                    case AssignableKeys.AbntC2:
                        {
                            return "Abnt C2";
                        }

                    case AssignableKeys.NumberPadEquals:
                        {
                            return "Number Pad Equals";
                        }

                    case AssignableKeys.PreviousTrack:
                        {
                            return "Previous Track";
                        }

                    case AssignableKeys.NextTrack:
                        {
                            return "Next Track";
                        }

                    case AssignableKeys.NumberPadEnter:
                        {
                            return "Number Pad Enter";
                        }

                    case AssignableKeys.RightControl:
                        {
                            return "Right Control";
                        }

                    case AssignableKeys.PlayPause:
                        {
                            return "Play Pause";
                        }

                    case AssignableKeys.MediaStop:
                        {
                            return "Media Stop";
                        }

                    case AssignableKeys.VolumeDown:
                        {
                            return "Volume Down";
                        }

                    case AssignableKeys.VolumeUp:
                        {
                            return "Volume Up";
                        }

                    case AssignableKeys.WebHome:
                        {
                            return "Web Home";
                        }

                    case AssignableKeys.NumberPadComma:
                        {
                            return "Number Pad Comma";
                        }

                    case AssignableKeys.PrintScreen:
                        {
                            return "Print Screen";
                        }

                    case AssignableKeys.RightAlt:
                        {
                            return "Right Alt";
                        }

                    case AssignableKeys.PageUp:
                        {
                            return "Page Up";
                        }

                    case AssignableKeys.PageDown:
                        {
                            return "Page Down";
                        }

                    case AssignableKeys.LeftWindowsKey:
                        {
                            return "Left Windows Key";
                        }

                    case AssignableKeys.RightWindowsKey:
                        {
                            return "Right Windows Key";
                        }

                    case AssignableKeys.WebSearch:
                        {
                            return "Web Search";
                        }

                    case AssignableKeys.WebFavorites:
                        {
                            return "Web Favorites";
                        }

                    case AssignableKeys.WebRefresh:
                        {
                            return "Web Refresh";
                        }

                    case AssignableKeys.WebStop:
                        {
                            return "Web Stop";
                        }

                    case AssignableKeys.WebForward:
                        {
                            return "Web Forward";
                        }

                    case AssignableKeys.WebBack:
                        {
                            return "Web Back";
                        }

                    case AssignableKeys.MyComputer:
                        {
                            return "My Computer";
                        }

                    case AssignableKeys.MediaSelect:
                        {
                            return "Media Select";
                        }
                }

                // The fallback for keys without a case above.
                return AssignedKey.ToString();
            }
            catch (Exception)
            {

            }

            return null;
        }
        #endregion
    }
}
