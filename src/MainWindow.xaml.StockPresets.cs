/*
 * Builds the four built-in controller layouts: an empty one and the Media, First-person and Racing
 * layouts. Each factory returns a new array of 24 ConfigItems in the same input order: left stick,
 * right stick, triggers, ten buttons, then d-pad, one item per input. LoadStorageItemsOrDefaults
 * uses three of them for the first-run presets, and the stock-layout menu items install them
 * through ReplaceCurrentConfig. The constructor also calls InitStockPresets, which has nothing to
 * set up.
 */
using System;
using System.Windows;
using SharpDX.DirectInput;

namespace gamepad_map
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Called from the constructor; the layouts need no setup, since each factory builds its
        /// array on demand.
        /// </summary>
        void InitStockPresets()
        {
        }

        /// <summary>
        /// Every item is built from its input type alone; the other layouts use the same form for
        /// the inputs they give no output type and key.
        /// </summary>
        public static ConfigItem[] CreateEmptyConfig()
        {
            try
            {
                // New array and new items on each call, so no two calls return the same item
                // objects.
                return new ConfigItem[]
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
                };
            }
            catch (Exception ex)
            {
            }
            // Reached only when building the array throws; callers such as ReplaceCurrentConfig
            // then receive null.
            return null;
        }

        /// <summary>
        /// Both sticks move the mouse. The triggers send volume down and up as plain key presses,
        /// firing once a trigger reads 143 or more. A and B are the left and right mouse buttons;
        /// X, Y and the right stick button send play/pause, mute and stop. The shoulders skip
        /// tracks, Start sends Return, Back sends the Back key, and the d-pad sends arrows. The
        /// left stick button has no output type or key.
        /// </summary>
        public static ConfigItem[] CreateMediaConfig()
        {
            try
            {
                // Key.None goes with every mouse output, since ProcessElementState handles mouse
                // output types without reading the key.
                return new ConfigItem[]
                {
                    new ConfigItem(ConfigInputTypes.LeftThumbRight, ConfigOutputTypes.MouseMoveRight, Key.None),
                    new ConfigItem(ConfigInputTypes.LeftThumbLeft, ConfigOutputTypes.MouseMoveLeft, Key.None),
                    new ConfigItem(ConfigInputTypes.LeftThumbUp, ConfigOutputTypes.MouseMoveUp, Key.None),
                    new ConfigItem(ConfigInputTypes.LeftThumbDown, ConfigOutputTypes.MouseMoveDown, Key.None),

                    new ConfigItem(ConfigInputTypes.RightThumbRight, ConfigOutputTypes.MouseMoveRight, Key.None),
                    new ConfigItem(ConfigInputTypes.RightThumbLeft, ConfigOutputTypes.MouseMoveLeft, Key.None),
                    new ConfigItem(ConfigInputTypes.RightThumbUp, ConfigOutputTypes.MouseMoveUp, Key.None),
                    new ConfigItem(ConfigInputTypes.RightThumbDown, ConfigOutputTypes.MouseMoveDown, Key.None),
                    new ConfigItem(ConfigInputTypes.LeftTrigger, ConfigOutputTypes.KeyPress, Key.VolumeDown),
                    new ConfigItem(ConfigInputTypes.RightTrigger, ConfigOutputTypes.KeyPress, Key.VolumeUp),

                    new ConfigItem(ConfigInputTypes.ButtonLeftThumb),
                    new ConfigItem(ConfigInputTypes.ButtonRightThumb, ConfigOutputTypes.KeyPress, Key.MediaStop),
                    new ConfigItem(ConfigInputTypes.ButtonA, ConfigOutputTypes.MouseButtonLeft, Key.None),
                    new ConfigItem(ConfigInputTypes.ButtonB, ConfigOutputTypes.MouseButtonRight, Key.None),
                    new ConfigItem(ConfigInputTypes.ButtonX, ConfigOutputTypes.KeyPress, Key.PlayPause),
                    new ConfigItem(ConfigInputTypes.ButtonY, ConfigOutputTypes.KeyPress, Key.Mute),
                    new ConfigItem(ConfigInputTypes.ButtonStart, ConfigOutputTypes.KeyPress, Key.Return),
                    new ConfigItem(ConfigInputTypes.ButtonBack, ConfigOutputTypes.KeyPress, Key.Back),
                    new ConfigItem(ConfigInputTypes.ButtonLeftShoulder, ConfigOutputTypes.KeyPress, Key.PreviousTrack),
                    new ConfigItem(ConfigInputTypes.ButtonRightShoulder, ConfigOutputTypes.KeyPress, Key.NextTrack),
                    new ConfigItem(ConfigInputTypes.ButtonDPadLeft, ConfigOutputTypes.KeyPress, Key.Left),
                    new ConfigItem(ConfigInputTypes.ButtonDPadUp, ConfigOutputTypes.KeyPress, Key.Up),
                    new ConfigItem(ConfigInputTypes.ButtonDPadRight, ConfigOutputTypes.KeyPress, Key.Right),
                    new ConfigItem(ConfigInputTypes.ButtonDPadDown, ConfigOutputTypes.KeyPress, Key.Down)
                };
            }
            catch (Exception ex)
            {
            }
            // Reached only when building the array throws.
            return null;
        }

        /// <summary>
        /// The left stick sends W, A, S and D as analog keys, so a partial tilt pulses them. The
        /// right stick moves the mouse; A, B and X are the left, right and middle mouse buttons. Y
        /// sends Return, Start the left Windows key and Back Escape, and the d-pad sends arrows.
        /// The triggers, shoulders and stick buttons carry only their input type.
        /// </summary>
        public static ConfigItem[] CreateFirstPersonConfig()
        {
            try
            {
                // Stick directions with AnalogKey go through the pulsing in ProcessElementState;
                // d-pad buttons use KeyPress because they only read 0 or 1.
                return new ConfigItem[]
                {
                    new ConfigItem(ConfigInputTypes.LeftThumbRight, ConfigOutputTypes.AnalogKey, Key.D),
                    new ConfigItem(ConfigInputTypes.LeftThumbLeft, ConfigOutputTypes.AnalogKey, Key.A),
                    new ConfigItem(ConfigInputTypes.LeftThumbUp, ConfigOutputTypes.AnalogKey, Key.W),
                    new ConfigItem(ConfigInputTypes.LeftThumbDown, ConfigOutputTypes.AnalogKey, Key.S),

                    new ConfigItem(ConfigInputTypes.RightThumbRight, ConfigOutputTypes.MouseMoveRight, Key.None),
                    new ConfigItem(ConfigInputTypes.RightThumbLeft, ConfigOutputTypes.MouseMoveLeft, Key.None),
                    new ConfigItem(ConfigInputTypes.RightThumbUp, ConfigOutputTypes.MouseMoveUp, Key.None),
                    new ConfigItem(ConfigInputTypes.RightThumbDown, ConfigOutputTypes.MouseMoveDown, Key.None),
                    new ConfigItem(ConfigInputTypes.LeftTrigger),
                    new ConfigItem(ConfigInputTypes.RightTrigger),

                    new ConfigItem(ConfigInputTypes.ButtonLeftThumb),
                    new ConfigItem(ConfigInputTypes.ButtonRightThumb),
                    new ConfigItem(ConfigInputTypes.ButtonA, ConfigOutputTypes.MouseButtonLeft, Key.None),
                    new ConfigItem(ConfigInputTypes.ButtonB, ConfigOutputTypes.MouseButtonRight, Key.None),
                    new ConfigItem(ConfigInputTypes.ButtonX, ConfigOutputTypes.MouseButtonMiddle, Key.None),
                    new ConfigItem(ConfigInputTypes.ButtonY, ConfigOutputTypes.KeyPress, Key.Return),
                    new ConfigItem(ConfigInputTypes.ButtonStart, ConfigOutputTypes.KeyPress, Key.LeftWindowsKey),
                    new ConfigItem(ConfigInputTypes.ButtonBack, ConfigOutputTypes.KeyPress, Key.Escape),
                    new ConfigItem(ConfigInputTypes.ButtonLeftShoulder),
                    new ConfigItem(ConfigInputTypes.ButtonRightShoulder),
                    new ConfigItem(ConfigInputTypes.ButtonDPadLeft, ConfigOutputTypes.KeyPress, Key.Left),
                    new ConfigItem(ConfigInputTypes.ButtonDPadUp, ConfigOutputTypes.KeyPress, Key.Up),
                    new ConfigItem(ConfigInputTypes.ButtonDPadRight, ConfigOutputTypes.KeyPress, Key.Right),
                    new ConfigItem(ConfigInputTypes.ButtonDPadDown, ConfigOutputTypes.KeyPress, Key.Down)
                };
            }
            catch (Exception ex)
            {
            }
            // Reached only when building the array throws.
            return null;
        }

        /// <summary>
        /// Left stick left and right and both triggers are analog keys: the stick sends the left
        /// and right arrows, the left trigger Down and the right trigger Up, so pressure sets how
        /// often each is held. Left stick up and down carry no output. A, B, X and Y send the digit
        /// keys 3, 2, 4 and 1. The left shoulder is the right mouse button and the right shoulder
        /// the left. The right stick moves the mouse, Back sends Escape and the d-pad sends arrows.
        /// </summary>
        public static ConfigItem[] CreateRacingConfig()
        {
            try
            {
                // Triggers with AnalogKey start pulsing just above a raw 30, where GetStateValue
                // leaves zero, and are held on every tick at 255.
                return new ConfigItem[]
                {
                    new ConfigItem(ConfigInputTypes.LeftThumbRight, ConfigOutputTypes.AnalogKey, Key.Right),
                    new ConfigItem(ConfigInputTypes.LeftThumbLeft, ConfigOutputTypes.AnalogKey, Key.Left),
                    new ConfigItem(ConfigInputTypes.LeftThumbUp),
                    new ConfigItem(ConfigInputTypes.LeftThumbDown),

                    new ConfigItem(ConfigInputTypes.RightThumbRight, ConfigOutputTypes.MouseMoveRight, Key.None),
                    new ConfigItem(ConfigInputTypes.RightThumbLeft, ConfigOutputTypes.MouseMoveLeft, Key.None),
                    new ConfigItem(ConfigInputTypes.RightThumbUp, ConfigOutputTypes.MouseMoveUp, Key.None),
                    new ConfigItem(ConfigInputTypes.RightThumbDown, ConfigOutputTypes.MouseMoveDown, Key.None),
                    new ConfigItem(ConfigInputTypes.LeftTrigger, ConfigOutputTypes.AnalogKey, Key.Down),
                    new ConfigItem(ConfigInputTypes.RightTrigger, ConfigOutputTypes.AnalogKey, Key.Up),

                    new ConfigItem(ConfigInputTypes.ButtonLeftThumb),
                    new ConfigItem(ConfigInputTypes.ButtonRightThumb),
                    new ConfigItem(ConfigInputTypes.ButtonA, ConfigOutputTypes.KeyPress, Key.D3),
                    new ConfigItem(ConfigInputTypes.ButtonB, ConfigOutputTypes.KeyPress, Key.D2),
                    new ConfigItem(ConfigInputTypes.ButtonX, ConfigOutputTypes.KeyPress, Key.D4),
                    new ConfigItem(ConfigInputTypes.ButtonY, ConfigOutputTypes.KeyPress, Key.D1),
                    new ConfigItem(ConfigInputTypes.ButtonStart),
                    new ConfigItem(ConfigInputTypes.ButtonBack, ConfigOutputTypes.KeyPress, Key.Escape),
                    new ConfigItem(ConfigInputTypes.ButtonLeftShoulder, ConfigOutputTypes.MouseButtonRight, Key.None),
                    new ConfigItem(ConfigInputTypes.ButtonRightShoulder, ConfigOutputTypes.MouseButtonLeft, Key.None),
                    new ConfigItem(ConfigInputTypes.ButtonDPadLeft, ConfigOutputTypes.KeyPress, Key.Left),
                    new ConfigItem(ConfigInputTypes.ButtonDPadUp, ConfigOutputTypes.KeyPress, Key.Up),
                    new ConfigItem(ConfigInputTypes.ButtonDPadRight, ConfigOutputTypes.KeyPress, Key.Right),
                    new ConfigItem(ConfigInputTypes.ButtonDPadDown, ConfigOutputTypes.KeyPress, Key.Down)
                };
            }
            catch (Exception ex)
            {
            }
            // Reached only when building the array throws.
            return null;
        }
    }
}
