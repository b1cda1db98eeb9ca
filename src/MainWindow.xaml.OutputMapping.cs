/*
 * Runs the mapping loop. A dispatcher timer, started when the window loads, reads the XInput pad
 * of each controller in the selected preset. It turns each bound input into a value from 0 to 1
 * and drives keyMapper's key, mouse-move, wheel and mouse-button output from those values. In
 * per-controller mode each layout acts on its own pad; with the any-controller entry selected,
 * connected pads are merged input by input into that one layout. After output is committed, the
 * selected controller's elements are marked on or off and a status line names the foreground
 * process and the active mappings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using gamepad_map.Properties;
using Clipboard = System.Windows.Clipboard;
using MenuItem = System.Windows.Controls.MenuItem;

namespace gamepad_map
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Drives MappingTimer_Tick at a requested 1 ms interval; started on Loaded and stopped on
        /// Closed.
        /// </summary>
        System.Windows.Threading.DispatcherTimer mappingTimer;

        /// <summary>
        /// Together with GetWindowThreadProcessId, finds the process that owns the foreground
        /// window, for the status line.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "GetForegroundWindow")]
        static extern IntPtr GetForegroundWindow();

        [DllImport("User32.dll", EntryPoint = "GetWindowThreadProcessId")]
        static extern IntPtr GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        /// <summary>
        /// Called once from the constructor. The timer is created here but starts only once the
        /// window has loaded. The Enabled menu item's check starts from the saved setting.
        /// </summary>
        void InitOutputMapping()
        {
            try
            {
                Loaded += OutputMapping_Loaded;
                Closed += MainWindow_Closed;
                mappingTimer = new System.Windows.Threading.DispatcherTimer();
                mappingTimer.Interval = TimeSpan.FromMilliseconds(1);
                mappingTimer.Tick += MappingTimer_Tick;

                enabledMenuItem.IsChecked = Settings.Default.Enabled;
                enabledMenuItem.Click += enabledMenuItem_Click;
            }
            catch (Exception ex)
            {
            }
        }

        void OutputMapping_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                mappingTimer.Start();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Stops the loop before keyMapper.Shutdown, so no later tick sends output through it.
        /// </summary>
        void MainWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                mappingTimer.Stop();
                keyMapper.Shutdown();
            }
            catch (Exception ex)
            {
            }
        }

        void MappingTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Without a selected preset, or while IsEnabledToProcess is false, no input is
                // read, no output is sent and the status reads Disabled.
                if (SelectedPreset != null && IsEnabledToProcess())
                {
                    foreach (var bc in SelectedPreset.Controllers)
                    {
                        // Display text is rebuilt on every tick. The any-controller entry gets a
                        // fixed label; a numbered one gets its number and, while connected, the
                        // XInput device subtype.
                        if (bc.ControllerNumber == ControllerNumber.AnyController)
                        {
                            bc.Display = "Any Controller";
                        }
                        else
                        {
                            var text = string.Format("{0}: ", (int)bc.ControllerNumber);
                            if (bc.XInputController.IsConnected)
                            {
                                text += bc.XInputController.GetCapabilities(SharpDX.XInput.DeviceQueryType.Any).SubType;
                            }
                            bc.Display = text;
                        }
                    }
                    // Per-controller mode: every controller in the preset, not only the selected
                    // one, feeds its own pad through its own layout.
                    if (SelectedPreset.SelectedController.ControllerNumber != ControllerNumber.AnyController)
                    {
                        foreach (var bc in SelectedPreset.Controllers)
                        {
                            if (bc.XInputController.IsConnected)
                            {
                                var state = bc.XInputController.GetState();
                                foreach (var element in bc.Elements)
                                {
                                    // An element's override value, when set, replaces the pad
                                    // reading.
                                    if (element.OverrideValue.HasValue)
                                    {
                                        element.SetValue(element.OverrideValue.Value);
                                    }
                                    else
                                    {
                                        element.SetValue(GetStateValue(element.ConfigItem, state));
                                    }
                                    ProcessElementState(element);
                                }
                            }
                            else
                            {
                                foreach (var element in bc.Elements)
                                {
                                    element.SetValue(0);
                                    // Processing the zero value releases what the pad held
                                    // before it was disconnected, and refreshes the row.
                                    ProcessElementState(element);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any-controller mode: Controllers[0] holds the shared layout. Its values
                        // are cleared first so that the maximum taken below starts from zero on
                        // every tick.
                        var anyController = SelectedPreset.Controllers[0];
                        foreach (var element in anyController.Elements)
                        {
                            element.SetValue(0);
                        }
                        foreach (var bc in SelectedPreset.Controllers)
                        {
                            var controller = bc.XInputController;
                            if (controller.IsConnected)
                            {
                                var state = controller.GetState();
                                foreach (var controllerElement in bc.Elements)
                                {
                                    foreach (var anyElement in anyController.Elements)
                                    {
                                        // Elements are matched by input type, so each pad's
                                        // ButtonA reading, for example, is folded into the
                                        // any-controller's ButtonA element.
                                        if (controllerElement.ConfigItem.InputType == anyElement.ConfigItem.InputType)
                                        {
                                            // The any-controller element's override, when set,
                                            // stands in for every connected pad's reading.
                                            if (anyElement.OverrideValue.HasValue)
                                            {
                                                controllerElement.SetValue(anyElement.OverrideValue.Value);
                                            }
                                            else
                                            {
                                                controllerElement.SetValue(GetStateValue(controllerElement.ConfigItem, state));
                                            }
                                            // The largest value across pads wins: two pads reading
                                            // 0.2 and 0.7 on the same stick direction give 0.7.
                                            anyElement.SetValue(Math.Max(anyElement.Value, controllerElement.Value));
                                            // The per-controller element is reset once folded in;
                                            // in this mode only the any-controller elements go
                                            // through ProcessElementState.
                                            controllerElement.SetValue(0);
                                        }
                                    }
                                }
                            }
                        }
                        // Overrides are applied again here so they take effect when no pad is
                        // connected: with no pad, an override of 1 lifts the element's 0 to 1.
                        foreach (var anyElement in anyController.Elements)
                        {
                            if (anyElement.OverrideValue.HasValue)
                            {
                                anyElement.SetValue(Math.Max(anyElement.Value, anyElement.OverrideValue.Value));
                            }
                            ProcessElementState(anyElement);
                        }
                    }
                    // This tick's output is committed before any on/off state is read back from
                    // keyMapper.
                    keyMapper.CommitMerge(false);
                    var statuses = new List<string>();
                    // Only the selected controller's elements are marked. An element is on when
                    // keyMapper reports its key down, its mouse or wheel direction above zero, or
                    // its mouse button pressed.
                    foreach (var element in SelectedPreset.SelectedController.Elements)
                    {
                        var isOn = false;
                        switch (element.ConfigItem.OutputType)
                        {
                            case ConfigOutputTypes.KeyPress:
                                isOn = keyMapper.keysDown.Contains(element.ConfigItem.AssignedKey);
                                break;
                            case ConfigOutputTypes.AnalogKey:
                                isOn = keyMapper.keysDown.Contains(element.ConfigItem.AssignedKey);
                                break;
                            case ConfigOutputTypes.MouseMoveLeft:
                                isOn = keyMapper.lastMergedMoveMouseLeft > 0;
                                break;
                            case ConfigOutputTypes.MouseMoveRight:
                                isOn = keyMapper.lastMergedMoveMouseRight > 0;
                                break;
                            case ConfigOutputTypes.MouseMoveDown:
                                isOn = keyMapper.lastMergedMoveMouseDown > 0;
                                break;
                            case ConfigOutputTypes.MouseMoveUp:
                                isOn = keyMapper.lastMergedMoveMouseUp > 0;
                                break;
                            case ConfigOutputTypes.MouseScrollLeft:
                                isOn = keyMapper.lastMergedMoveWheelLeft > 0;
                                break;
                            case ConfigOutputTypes.MouseScrollRight:
                                isOn = keyMapper.lastMergedMoveWheelRight > 0;
                                break;
                            case ConfigOutputTypes.MouseScrollDown:
                                isOn = keyMapper.lastMergedMoveWheelDown > 0;
                                break;
                            case ConfigOutputTypes.MouseScrollUp:
                                isOn = keyMapper.lastMergedMoveWheelUp > 0;
                                break;
                            case ConfigOutputTypes.MouseButtonLeft:
                                isOn = keyMapper.mouseLeftButtonPressed;
                                break;
                            case ConfigOutputTypes.MouseButtonMiddle:
                                isOn = keyMapper.mouseMiddleButtonPressed;
                                break;
                            case ConfigOutputTypes.MouseButtonRight:
                                isOn = keyMapper.mouseRightButtonPressed;
                                break;
                        }
                        element.SetIsOutputOn(isOn);
                        element.ConfigItemWasUpdated();
                        // Each active element adds its mapping text once; empty strings and
                        // repeats are skipped, so two elements on the same key give a single
                        // entry.
                        if(isOn)
                        {
                            var mappingString = element.ConfigItem.GetOutputMappingString();
                            if (mappingString != "")
                            {
                                if (!statuses.Contains(mappingString))
                                {
                                    statuses.Add(mappingString);
                                }
                            }
                        }
                    }
                    uint pid;
                    // Takes the id of the process owning the foreground window, used to choose the
                    // status prefix.
                    GetWindowThreadProcessId(GetForegroundWindow(), out pid);
                    var process = System.Diagnostics.Process.GetProcessById((int)pid);
                    var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                    if(process != null)
                    {
                        var text = "";
                        // The "Sending to" prefix appears only when another program is in front.
                        // With this window in front the line lists only the active mappings, and
                        // it is empty when none are active.
                        if(pid != currentProcess.Id)
                        {
                            text = string.Format("Sending to {0}", process.ProcessName);
                            if (statuses.Count > 0)
                            {
                                text += ": ";
                            }
                        }
                        text += string.Join(", ", statuses);
                        statusTextBlock.Text = text;
                    }
                    else
                    {
                        statusTextBlock.Text = "";
                    }
                    process.Dispose();
                    currentProcess.Dispose();
                }
                else
                {
                    statusTextBlock.Text = "Disabled";
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Saves the Enabled check state at once; IsEnabledToProcess reads it on every tick.
        /// </summary>
        void enabledMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Settings.Default.Enabled = enabledMenuItem.IsChecked;
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Processing runs whenever the window is visible; while it is hidden to the tray, it runs
        /// only if Enabled is set. After a failure the fallback returns true, so processing carries
        /// on.
        /// </summary>
        bool IsEnabledToProcess()
        {
            try
            {
                return Visibility == Visibility.Visible || Settings.Default.Enabled;
            }
            catch (Exception ex)
            {
            }
            return true;
        }

        /// <summary>
        /// Turns one element's current value into output according to its output type, then calls
        /// ConfigItemWasUpdated. Key presses and mouse buttons switch at 0.5, analog keys are
        /// pulsed, and movement and scrolling are sent as amounts scaled from the value.
        /// </summary>
        void ProcessElementState(BindingElement element)
        {
            try
            {
                // Movement scales to at most 12 per tick and is truncated: a value of 0.375 gives
                // 4.5, sent as 4.
                var moveAmount = (int)(element.Value * 12);
                // Scrolling truncates the value itself, so the amount is 1 only at a value of
                // exactly 1.0 and 0 below that.
                var scrollAmount = (int)(element.Value * 1);
                switch (element.ConfigItem.OutputType)
                {
                    // ActivationHistory[0] serves as the held flag, so key down and key up are
                    // each sent once per crossing of 0.5. A stick direction reaches 0.5 at a raw
                    // reading of 19200 and a trigger at 143.
                    case ConfigOutputTypes.KeyPress:
                        if (element.ConfigItem.AssignedKey != SharpDX.DirectInput.Key.None)
                        {
                            if (element.Value >= 0.5)
                            {
                                if (!element.ActivationHistory[0])
                                {
                                    keyMapper.SendKey(element.ConfigItem.AssignedKey, true);
                                }
                                element.ActivationHistory[0] = true;
                            }
                            else
                            {
                                if (element.ActivationHistory[0])
                                {
                                    keyMapper.SendKey(element.ConfigItem.AssignedKey, false);
                                }
                                element.ActivationHistory[0] = false;
                            }
                        }
                        break;
                    // Pulses the key so that the share of recent ticks it is held follows the
                    // value. The history is a sliding window: one entry is appended and the oldest
                    // dropped on each tick, so its length stays fixed. Down and up are sent only
                    // when the new entry differs from the last one.
                    case ConfigOutputTypes.AnalogKey:
                        var hitCount = element.ActivationHistory.Count(b => b);
                        var hitTarget = element.Value;
                        // Presses when the held share is not above the value. With ten entries,
                        // three held and value 0.3, 0.3 <= 0.3 presses; if the dropped entry was
                        // not held, the share becomes 0.4 and the next tick releases. A value of 0
                        // never presses, and 1.0 always does.
                        if (hitTarget > 0 && 1.0 * hitCount / element.ActivationHistory.Count <= hitTarget)
                        {
                            if (!element.ActivationHistory.Last())
                            {
                                keyMapper.SendKey(element.ConfigItem.AssignedKey, true);
                            }
                            element.ActivationHistory.Add(true);
                        }
                        else
                        {
                            if (element.ActivationHistory.Last())
                            {
                                keyMapper.SendKey(element.ConfigItem.AssignedKey, false);
                            }
                            element.ActivationHistory.Add(false);
                        }
                        element.ActivationHistory.RemoveAt(0);
                        break;
                    // MoveMouse and MoveWheel take their amounts in up, right, down, left order,
                    // as these cases show.
                    case ConfigOutputTypes.MouseMoveLeft:
                        keyMapper.MoveMouse(0, 0, 0, moveAmount);
                        break;
                    case ConfigOutputTypes.MouseMoveRight:
                        keyMapper.MoveMouse(0, moveAmount, 0, 0);
                        break;
                    case ConfigOutputTypes.MouseMoveDown:
                        keyMapper.MoveMouse(0, 0, moveAmount, 0);
                        break;
                    case ConfigOutputTypes.MouseMoveUp:
                        keyMapper.MoveMouse(moveAmount, 0, 0, 0);
                        break;
                    case ConfigOutputTypes.MouseScrollLeft:
                        keyMapper.MoveWheel(0, 0, 0, scrollAmount);
                        break;
                    case ConfigOutputTypes.MouseScrollRight:
                        keyMapper.MoveWheel(0, scrollAmount, 0, 0);
                        break;
                    case ConfigOutputTypes.MouseScrollDown:
                        keyMapper.MoveWheel(0, 0, scrollAmount, 0);
                        break;
                    case ConfigOutputTypes.MouseScrollUp:
                        keyMapper.MoveWheel(scrollAmount, 0, 0, 0);
                        break;
                    // Mouse buttons receive the pressed state on every tick, not only when it
                    // changes.
                    case ConfigOutputTypes.MouseButtonLeft:
                        keyMapper.MouseLeftButton(element.Value >= 0.5);
                        break;
                    case ConfigOutputTypes.MouseButtonMiddle:
                        keyMapper.MouseMiddleButton(element.Value >= 0.5);
                        break;
                    case ConfigOutputTypes.MouseButtonRight:
                        keyMapper.MouseRightButton(element.Value >= 0.5);
                        break;
                }
                element.ConfigItemWasUpdated();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Reads one input from an XInput state as a float from 0 to 1; input types not listed
        /// here, and any failure, give 0.
        /// </summary>
        public float GetStateValue(ConfigItem item, SharpDX.XInput.State state)
        {
            try
            {
                switch (item.InputType)
                {
                    case ConfigInputTypes.LeftThumbLeft:
                        // Stick directions: the raw reading, negated for left and down, is
                        // multiplied by 1.25, reduced by 8000, divided by 32000 and clamped.
                        // Readings up to 6400 give 0 and from 32000 give 1; 16000 gives (20000 -
                        // 8000) / 32000 = 0.375. Deflection the other way gives 0.
                        return (float)Math.Min(Math.Max(((((-1.0 * state.Gamepad.LeftThumbX) * 40000.0) / 32000.0) - 8000) / 32000, 0), 1);
                    case ConfigInputTypes.LeftThumbUp:
                        return (float)Math.Min(Math.Max(((((1.0 * state.Gamepad.LeftThumbY) * 40000.0) / 32000.0) - 8000) / 32000, 0), 1);
                    case ConfigInputTypes.LeftThumbRight:
                        return (float)Math.Min(Math.Max(((((1.0 * state.Gamepad.LeftThumbX) * 40000.0) / 32000.0) - 8000) / 32000, 0), 1);
                    case ConfigInputTypes.LeftThumbDown:
                        return (float)Math.Min(Math.Max(((((-1.0 * state.Gamepad.LeftThumbY) * 40000.0) / 32000.0) - 8000) / 32000, 0), 1);
                    case ConfigInputTypes.RightThumbLeft:
                        return (float)Math.Min(Math.Max(((((-1.0 * state.Gamepad.RightThumbX) * 40000.0) / 32000.0) - 8000) / 32000, 0), 1);
                    case ConfigInputTypes.RightThumbUp:
                        return (float)Math.Min(Math.Max(((((1.0 * state.Gamepad.RightThumbY) * 40000.0) / 32000.0) - 8000) / 32000, 0), 1);
                    case ConfigInputTypes.RightThumbRight:
                        return (float)Math.Min(Math.Max(((((1.0 * state.Gamepad.RightThumbX) * 40000.0) / 32000.0) - 8000) / 32000, 0), 1);
                    case ConfigInputTypes.RightThumbDown:
                        return (float)Math.Min(Math.Max(((((-1.0 * state.Gamepad.RightThumbY) * 40000.0) / 32000.0) - 8000) / 32000, 0), 1);
                    case ConfigInputTypes.LeftTrigger:
                        // Triggers: the 0 to 255 reading minus 30, over 225, clamped; 30 or less
                        // gives 0, 255 gives 1 and 120 gives 0.4.
                        return Math.Min(Math.Max(1f * (state.Gamepad.LeftTrigger - 30) / (255 - 30), 0), 1);
                    case ConfigInputTypes.RightTrigger:
                        return Math.Min(Math.Max(1f * (state.Gamepad.RightTrigger - 30) / (255 - 30), 0), 1);
                    case ConfigInputTypes.ButtonLeftThumb:
                        // Buttons give exactly 1 when their flag is set in Buttons, and 0
                        // otherwise.
                        return ((state.Gamepad.Buttons & SharpDX.XInput.GamepadButtonFlags.LeftThumb) != 0) ? 1.0f : 0.0f;
                    case ConfigInputTypes.ButtonRightThumb:
                        return ((state.Gamepad.Buttons & SharpDX.XInput.GamepadButtonFlags.RightThumb) != 0) ? 1.0f : 0.0f;
                    case ConfigInputTypes.ButtonA:
                        return ((state.Gamepad.Buttons & SharpDX.XInput.GamepadButtonFlags.A) != 0) ? 1.0f : 0.0f;
                    case ConfigInputTypes.ButtonB:
                        return ((state.Gamepad.Buttons & SharpDX.XInput.GamepadButtonFlags.B) != 0) ? 1.0f : 0.0f;
                    case ConfigInputTypes.ButtonX:
                        return ((state.Gamepad.Buttons & SharpDX.XInput.GamepadButtonFlags.X) != 0) ? 1.0f : 0.0f;
                    case ConfigInputTypes.ButtonY:
                        return ((state.Gamepad.Buttons & SharpDX.XInput.GamepadButtonFlags.Y) != 0) ? 1.0f : 0.0f;
                    case ConfigInputTypes.ButtonStart:
                        return ((state.Gamepad.Buttons & SharpDX.XInput.GamepadButtonFlags.Start) != 0) ? 1.0f : 0.0f;
                    case ConfigInputTypes.ButtonBack:
                        return ((state.Gamepad.Buttons & SharpDX.XInput.GamepadButtonFlags.Back) != 0) ? 1.0f : 0.0f;
                    case ConfigInputTypes.ButtonLeftShoulder:
                        return ((state.Gamepad.Buttons & SharpDX.XInput.GamepadButtonFlags.LeftShoulder) != 0) ? 1.0f : 0.0f;
                    case ConfigInputTypes.ButtonRightShoulder:
                        return ((state.Gamepad.Buttons & SharpDX.XInput.GamepadButtonFlags.RightShoulder) != 0) ? 1.0f : 0.0f;
                    case ConfigInputTypes.ButtonDPadLeft:
                        return ((state.Gamepad.Buttons & SharpDX.XInput.GamepadButtonFlags.DPadLeft) != 0) ? 1.0f : 0.0f;
                    case ConfigInputTypes.ButtonDPadUp:
                        return ((state.Gamepad.Buttons & SharpDX.XInput.GamepadButtonFlags.DPadUp) != 0) ? 1.0f : 0.0f;
                    case ConfigInputTypes.ButtonDPadRight:
                        return ((state.Gamepad.Buttons & SharpDX.XInput.GamepadButtonFlags.DPadRight) != 0) ? 1.0f : 0.0f;
                    case ConfigInputTypes.ButtonDPadDown:
                        return ((state.Gamepad.Buttons & SharpDX.XInput.GamepadButtonFlags.DPadDown) != 0) ? 1.0f : 0.0f;
                }
            }
            catch (Exception ex)
            {
            }
            // Reached for input types not covered above and after an exception.
            return 0;
        }
    }
}
