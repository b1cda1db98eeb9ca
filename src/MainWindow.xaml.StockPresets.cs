using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using AssignableKeys = SharpDX.DirectInput.Key;

namespace gamepad_map
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        void InitStockPresets()
        {
        }

        /// <summary>
        /// Every stock builder lists the same 24 input types in the same order, with each item here
        /// left unassigned. ProcessDirectionalTemplate looks items up by type, so no builder may
        /// omit a direction input.
        /// </summary>
        public static ConfigItem[] CreateEmptyConfig()
        {
            try
            {
                return new List<ConfigItem>
                {
                    new ConfigItem(ConfigInputTypes.LeftThumbRight),
                    new ConfigItem(ConfigInputTypes.LeftThumbLeft),
                    new ConfigItem(ConfigInputTypes.LeftThumbUp),
                    new ConfigItem(ConfigInputTypes.LeftThumbDown),

                    new ConfigItem(ConfigInputTypes.RightThumbRight),
                    new ConfigItem(ConfigInputTypes.RightThumbLeft),
                    new ConfigItem(ConfigInputTypes.RightThumbUp),
                    new ConfigItem(ConfigInputTypes.RightThumbDown),
                    new ConfigItem(ConfigInputTypes.LeftTrigger),
                    new ConfigItem(ConfigInputTypes.RightTrigger),

                    new ConfigItem(ConfigInputTypes.ButtonLeftThumb),
                    new ConfigItem(ConfigInputTypes.ButtonRightThumb),
                    new ConfigItem(ConfigInputTypes.ButtonA),
                    new ConfigItem(ConfigInputTypes.ButtonB),
                    new ConfigItem(ConfigInputTypes.ButtonX),
                    new ConfigItem(ConfigInputTypes.ButtonY),
                    new ConfigItem(ConfigInputTypes.ButtonStart),
                    new ConfigItem(ConfigInputTypes.ButtonBack),
                    new ConfigItem(ConfigInputTypes.ButtonLeftShoulder),
                    new ConfigItem(ConfigInputTypes.ButtonRightShoulder),
                    new ConfigItem(ConfigInputTypes.ButtonDPadLeft),
                    new ConfigItem(ConfigInputTypes.ButtonDPadUp),
                    new ConfigItem(ConfigInputTypes.ButtonDPadRight),
                    new ConfigItem(ConfigInputTypes.ButtonDPadDown)
                }.ToArray();
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Both sticks move the mouse. The triggers send volume keys as KeyPress, so a trigger
        /// counts as pressed once its value reaches 0.5. A and B act as mouse buttons, X plays or
        /// pauses, and the shoulders change tracks.
        /// </summary>
        public static ConfigItem[] CreateMediaConfig()
        {
            try
            {
                return new List<ConfigItem>
                {
                    new ConfigItem(ConfigInputTypes.LeftThumbRight, ConfigOutputTypes.MouseMoveRight, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.LeftThumbLeft, ConfigOutputTypes.MouseMoveLeft, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.LeftThumbUp, ConfigOutputTypes.MouseMoveUp, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.LeftThumbDown, ConfigOutputTypes.MouseMoveDown, AssignableKeys.None),

                    new ConfigItem(ConfigInputTypes.RightThumbRight, ConfigOutputTypes.MouseMoveRight, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.RightThumbLeft, ConfigOutputTypes.MouseMoveLeft, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.RightThumbUp, ConfigOutputTypes.MouseMoveUp, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.RightThumbDown, ConfigOutputTypes.MouseMoveDown, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.LeftTrigger, ConfigOutputTypes.KeyPress, AssignableKeys.VolumeDown),
                    new ConfigItem(ConfigInputTypes.RightTrigger, ConfigOutputTypes.KeyPress, AssignableKeys.VolumeUp),

                    new ConfigItem(ConfigInputTypes.ButtonLeftThumb),
                    new ConfigItem(ConfigInputTypes.ButtonRightThumb, ConfigOutputTypes.KeyPress, AssignableKeys.MediaStop),
                    new ConfigItem(ConfigInputTypes.ButtonA, ConfigOutputTypes.MouseButtonLeft, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.ButtonB, ConfigOutputTypes.MouseButtonRight, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.ButtonX, ConfigOutputTypes.KeyPress, AssignableKeys.PlayPause),
                    new ConfigItem(ConfigInputTypes.ButtonY, ConfigOutputTypes.KeyPress, AssignableKeys.Mute),
                    new ConfigItem(ConfigInputTypes.ButtonStart, ConfigOutputTypes.KeyPress, AssignableKeys.Return),
                    new ConfigItem(ConfigInputTypes.ButtonBack, ConfigOutputTypes.KeyPress, AssignableKeys.Back),
                    new ConfigItem(ConfigInputTypes.ButtonLeftShoulder, ConfigOutputTypes.KeyPress, AssignableKeys.PreviousTrack),
                    new ConfigItem(ConfigInputTypes.ButtonRightShoulder, ConfigOutputTypes.KeyPress, AssignableKeys.NextTrack),
                    new ConfigItem(ConfigInputTypes.ButtonDPadLeft, ConfigOutputTypes.KeyPress, AssignableKeys.Left),
                    new ConfigItem(ConfigInputTypes.ButtonDPadUp, ConfigOutputTypes.KeyPress, AssignableKeys.Up),
                    new ConfigItem(ConfigInputTypes.ButtonDPadRight, ConfigOutputTypes.KeyPress, AssignableKeys.Right),
                    new ConfigItem(ConfigInputTypes.ButtonDPadDown, ConfigOutputTypes.KeyPress, AssignableKeys.Down)
                }.ToArray();
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// The left stick drives WASD as AnalogKey, so a partial tilt pulses the key instead of
        /// holding it. The right stick moves the mouse, and A, B and X give the three mouse
        /// buttons.
        /// </summary>
        public static ConfigItem[] CreateFirstPersonConfig()
        {
            try
            {
                return new List<ConfigItem>
                {
                    new ConfigItem(ConfigInputTypes.LeftThumbRight, ConfigOutputTypes.AnalogKey, AssignableKeys.D),
                    new ConfigItem(ConfigInputTypes.LeftThumbLeft, ConfigOutputTypes.AnalogKey, AssignableKeys.A),
                    new ConfigItem(ConfigInputTypes.LeftThumbUp, ConfigOutputTypes.AnalogKey, AssignableKeys.W),
                    new ConfigItem(ConfigInputTypes.LeftThumbDown, ConfigOutputTypes.AnalogKey, AssignableKeys.S),

                    new ConfigItem(ConfigInputTypes.RightThumbRight, ConfigOutputTypes.MouseMoveRight, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.RightThumbLeft, ConfigOutputTypes.MouseMoveLeft, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.RightThumbUp, ConfigOutputTypes.MouseMoveUp, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.RightThumbDown, ConfigOutputTypes.MouseMoveDown, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.LeftTrigger),
                    new ConfigItem(ConfigInputTypes.RightTrigger),

                    new ConfigItem(ConfigInputTypes.ButtonLeftThumb),
                    new ConfigItem(ConfigInputTypes.ButtonRightThumb),
                    new ConfigItem(ConfigInputTypes.ButtonA, ConfigOutputTypes.MouseButtonLeft, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.ButtonB, ConfigOutputTypes.MouseButtonRight, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.ButtonX, ConfigOutputTypes.MouseButtonMiddle, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.ButtonY, ConfigOutputTypes.KeyPress, AssignableKeys.Return),
                    new ConfigItem(ConfigInputTypes.ButtonStart, ConfigOutputTypes.KeyPress, AssignableKeys.LeftWindowsKey),
                    new ConfigItem(ConfigInputTypes.ButtonBack, ConfigOutputTypes.KeyPress, AssignableKeys.Escape),
                    new ConfigItem(ConfigInputTypes.ButtonLeftShoulder),
                    new ConfigItem(ConfigInputTypes.ButtonRightShoulder),
                    new ConfigItem(ConfigInputTypes.ButtonDPadLeft, ConfigOutputTypes.KeyPress, AssignableKeys.Left),
                    new ConfigItem(ConfigInputTypes.ButtonDPadUp, ConfigOutputTypes.KeyPress, AssignableKeys.Up),
                    new ConfigItem(ConfigInputTypes.ButtonDPadRight, ConfigOutputTypes.KeyPress, AssignableKeys.Right),
                    new ConfigItem(ConfigInputTypes.ButtonDPadDown, ConfigOutputTypes.KeyPress, AssignableKeys.Down)
                }.ToArray();
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Left and right on the left stick steer with the arrow keys, and the triggers drive Up
        /// and Down, all as AnalogKey so pressure sets how often the key is down. The left stick's
        /// up and down stay unassigned so vertical drift sends nothing.
        /// </summary>
        public static ConfigItem[] CreateRacingConfig()
        {
            try
            {
                return new List<ConfigItem>
                {
                    new ConfigItem(ConfigInputTypes.LeftThumbRight, ConfigOutputTypes.AnalogKey, AssignableKeys.Right),
                    new ConfigItem(ConfigInputTypes.LeftThumbLeft, ConfigOutputTypes.AnalogKey, AssignableKeys.Left),
                    new ConfigItem(ConfigInputTypes.LeftThumbUp),
                    new ConfigItem(ConfigInputTypes.LeftThumbDown),

                    new ConfigItem(ConfigInputTypes.RightThumbRight, ConfigOutputTypes.MouseMoveRight, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.RightThumbLeft, ConfigOutputTypes.MouseMoveLeft, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.RightThumbUp, ConfigOutputTypes.MouseMoveUp, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.RightThumbDown, ConfigOutputTypes.MouseMoveDown, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.LeftTrigger, ConfigOutputTypes.AnalogKey, AssignableKeys.Down),
                    new ConfigItem(ConfigInputTypes.RightTrigger, ConfigOutputTypes.AnalogKey, AssignableKeys.Up),

                    new ConfigItem(ConfigInputTypes.ButtonLeftThumb),
                    new ConfigItem(ConfigInputTypes.ButtonRightThumb),
                    new ConfigItem(ConfigInputTypes.ButtonA, ConfigOutputTypes.KeyPress, AssignableKeys.D3),
                    new ConfigItem(ConfigInputTypes.ButtonB, ConfigOutputTypes.KeyPress, AssignableKeys.D2),
                    new ConfigItem(ConfigInputTypes.ButtonX, ConfigOutputTypes.KeyPress, AssignableKeys.D4),
                    new ConfigItem(ConfigInputTypes.ButtonY, ConfigOutputTypes.KeyPress, AssignableKeys.D1),
                    new ConfigItem(ConfigInputTypes.ButtonStart),
                    new ConfigItem(ConfigInputTypes.ButtonBack, ConfigOutputTypes.KeyPress, AssignableKeys.Escape),
                    new ConfigItem(ConfigInputTypes.ButtonLeftShoulder, ConfigOutputTypes.MouseButtonRight, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.ButtonRightShoulder, ConfigOutputTypes.MouseButtonLeft, AssignableKeys.None),
                    new ConfigItem(ConfigInputTypes.ButtonDPadLeft, ConfigOutputTypes.KeyPress, AssignableKeys.Left),
                    new ConfigItem(ConfigInputTypes.ButtonDPadUp, ConfigOutputTypes.KeyPress, AssignableKeys.Up),
                    new ConfigItem(ConfigInputTypes.ButtonDPadRight, ConfigOutputTypes.KeyPress, AssignableKeys.Right),
                    new ConfigItem(ConfigInputTypes.ButtonDPadDown, ConfigOutputTypes.KeyPress, AssignableKeys.Down)
                }.ToArray();
            }
            catch (Exception ex)
            {
            }
            return null;
        }
    }
}
