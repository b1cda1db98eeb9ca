/*
 * Captures a keyboard key for one binding element. Selecting an element marks it as waiting,
 * starts the timer and captures the mouse. Each tick polls a DirectInput keyboard; on the first
 * pressed key it assigns that key with analog or plain key-press output, saves, and ends the wait.
 * A mouse press in the element grid ends the wait without a change. Element edits reported by
 * ElementUI also trigger a save.
 */
using System;
using System.Windows;
using System.Windows.Input;
using SharpDX.DirectInput;

namespace gamepad_map
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// DirectInput keyboard, created and acquired once at start; it is polled for its current
        /// state rather than read from WPF key events.
        /// </summary>
        SharpDX.DirectInput.Keyboard keyboard;
        /// <summary>
        /// The element waiting for a key, or null when none is; the tick and the cancel handler
        /// both test it before doing anything.
        /// </summary>
        BindingElement elementAwaitingKeyPress;
        /// <summary>
        /// Polling timer that runs only while a key is awaited.
        /// </summary>
        System.Windows.Threading.DispatcherTimer keyPressTimer;

        void InitKeyAssignment()
        {
            try
            {
                ElementUI.ElementSelected += ElementUI_ElementSelected;
                ElementUI.ElementChanged += ElementUI_ElementChanged;

                elementContainerGrid.PreviewMouseDown += ElementContainerGrid_PreviewMouseDown;

                // The timer starts here with nothing waiting, so its ticks do nothing until an
                // element is selected. It stops after each assignment or cancel, and the next
                // selection restarts it.
                keyPressTimer = new System.Windows.Threading.DispatcherTimer();
                keyPressTimer.Interval = TimeSpan.FromMilliseconds(1);
                keyPressTimer.Tick += KeyPressTimer_Tick;
                keyPressTimer.Start();
                keyboard = new SharpDX.DirectInput.Keyboard(new DirectInput());
                keyboard.Acquire();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Only the chosen element keeps its key toggle checked. Capturing the mouse on the grid
        /// routes the next click anywhere to ElementContainerGrid_PreviewMouseDown, which cancels the
        /// wait.
        /// </summary>
        void ElementUI_ElementSelected(object sender, BindingElement e)
        {
            try
            {
                UncheckAllElementsExcept(e);
                elementAwaitingKeyPress = e;
                keyPressTimer.Start();
                elementContainerGrid.CaptureMouse();
            }
            catch (Exception ex)
            {
            }
        }

        void ElementUI_ElementChanged(object sender, BindingElement e)
        {
            try
            {
                SavePresets();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Cancels a pending capture without changing the binding; with no element waiting the
        /// press passes through untouched.
        /// </summary>
        void ElementContainerGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (elementAwaitingKeyPress != null)
                {
                    UncheckAllElementsExcept(null);
                    elementAwaitingKeyPress = null;
                    keyPressTimer.Stop();
                    elementContainerGrid.ReleaseMouseCapture();
                }
            }
            catch (Exception ex)
            {
            }
        }

        void KeyPressTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (elementAwaitingKeyPress != null)
                {
                    var state = keyboard.GetCurrentState();
                    if (state.PressedKeys.Count > 0)
                    {
                        // When several keys are down, only PressedKeys[0] is assigned.
                        elementAwaitingKeyPress.ConfigItem.AssignedKey = state.PressedKeys[0];
                        // IsAnalog picks the output type: analog inputs get AnalogKey and all
                        // others KeyPress.
                        if(elementAwaitingKeyPress.ConfigItem.IsAnalog())
                        {
                            elementAwaitingKeyPress.ConfigItem.OutputType = ConfigOutputTypes.AnalogKey;
                        }
                        else
                        {
                            elementAwaitingKeyPress.ConfigItem.OutputType = ConfigOutputTypes.KeyPress;
                        }
                        elementAwaitingKeyPress.ConfigItemWasUpdated();
                        SavePresets();

                        // Unchecks all elements, clears the wait, stops the timer and releases
                        // capture, the same steps as a cancel.
                        UncheckAllElementsExcept(null);
                        elementAwaitingKeyPress = null;
                        keyPressTimer.Stop();
                        elementContainerGrid.ReleaseMouseCapture();
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sets IsKeyInputChecked on every element of the selected controller, true only for
        /// exclude, so passing null unchecks them all; ConfigItemWasUpdated is then called on each.
        /// </summary>
        void UncheckAllElementsExcept(BindingElement exclude)
        {
            try
            {
                foreach (var element in SelectedPreset.SelectedController.Elements)
                {
                    element.IsKeyInputChecked = ReferenceEquals(element, exclude);
                    element.ConfigItemWasUpdated();
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
