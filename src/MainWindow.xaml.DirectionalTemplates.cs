/*
 * Applies one of five directional layouts (arrow keys, W/A/S/D, number pad, mouse movement, mouse
 * scroll) to one of three direction groups (left stick, right stick, d-pad) of the selected
 * controller. Each of the fifteen menu-item handlers only passes its group and layout to
 * ProcessDirectionalTemplate. That method finds the four direction items in the controller's
 * configuration by input type, rewrites their output type and key, and saves every preset.
 * PresetToggleButton_Click opens a toggle button's drop-down menu. It leaves the button in the
 * menu's Tag for the Opened and Closed handlers in the presets code.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using SharpDX.DirectInput;

namespace gamepad_map
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Called once from the constructor; subscribes all fifteen template menu items, five for
        /// each direction group.
        /// </summary>
        void InitDirectionalTemplates()
        {
            try
            {
                lStickTemplateArrowKeys.Click += LStickTemplateArrowKeys_Click;
                lStickTemplateAsdwKeys.Click += LStickTemplateAsdwKeys_Click;
                lStickTemplateNumberPadKeys.Click += LStickTemplateNumberPadKeys_Click;
                lStickTemplateMouseMove.Click += LStickTemplateMouseMove_Click;
                lStickTemplateMouseScroll.Click += LStickTemplateMouseScroll_Click;

                rStickTemplateArrowKeys.Click += RStickTemplateArrowKeys_Click;
                rStickTemplateAsdwKeys.Click += RStickTemplateAsdwKeys_Click;
                rStickTemplateNumberPadKeys.Click += RStickTemplateNumberPadKeys_Click;
                rStickTemplateMouseMove.Click += RStickTemplateMouseMove_Click;
                rStickTemplateMouseScroll.Click += RStickTemplateMouseScroll_Click;

                dPadTemplateArrowKeys.Click += DPadTemplateArrowKeys_Click;
                dPadTemplateAsdwKeys.Click += DPadTemplateAsdwKeys_Click;
                dPadTemplateNumberPadKeys.Click += DPadTemplateNumberPadKeys_Click;
                dPadTemplateMouseMove.Click += DPadTemplateMouseMove_Click;
                dPadTemplateMouseScroll.Click += DPadTemplateMouseScroll_Click;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Opens the toggle button's own context menu directly below it, on a normal click. The
        /// button is stored in the menu's Tag so PresetContextMenu_Opened and
        /// PresetContextMenu_Closed can check it while the menu is open and uncheck it afterwards.
        /// </summary>
        void PresetToggleButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var toggleButton = sender as ToggleButton;
                toggleButton.ContextMenu.Tag = toggleButton;
                toggleButton.ContextMenu.Placement = PlacementMode.Bottom;
                toggleButton.ContextMenu.PlacementTarget = toggleButton;
                toggleButton.ContextMenu.IsOpen = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Left stick to the arrow keys. Stick directions get the AnalogKey output, so deflection
        /// sets how large a share of ticks each arrow is held.
        /// </summary>
        void LStickTemplateArrowKeys_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessDirectionalTemplate(DirectionalTemplateGroup.LStick, DirectionalTemplateType.ArrowKeys);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Left stick to W, A, S and D (up, left, down, right), also as analog keys.
        /// </summary>
        void LStickTemplateAsdwKeys_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessDirectionalTemplate(DirectionalTemplateGroup.LStick, DirectionalTemplateType.AsdwKeys);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Left stick to number-pad 8, 6, 2 and 4 for up, right, down and left.
        /// </summary>
        void LStickTemplateNumberPadKeys_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessDirectionalTemplate(DirectionalTemplateGroup.LStick, DirectionalTemplateType.NumberPad);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Left stick moves the mouse in the four directions; the assigned keys are cleared to
        /// None.
        /// </summary>
        void LStickTemplateMouseMove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessDirectionalTemplate(DirectionalTemplateGroup.LStick, DirectionalTemplateType.MouseMove);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Left stick drives the scroll wheel in the four directions.
        /// </summary>
        void LStickTemplateMouseScroll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessDirectionalTemplate(DirectionalTemplateGroup.LStick, DirectionalTemplateType.MouseScroll);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Right-stick version of the arrow-key layout, with analog keys.
        /// </summary>
        void RStickTemplateArrowKeys_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessDirectionalTemplate(DirectionalTemplateGroup.RStick, DirectionalTemplateType.ArrowKeys);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Right-stick version of the W, A, S, D layout.
        /// </summary>
        void RStickTemplateAsdwKeys_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessDirectionalTemplate(DirectionalTemplateGroup.RStick, DirectionalTemplateType.AsdwKeys);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Right-stick version of the number-pad layout.
        /// </summary>
        void RStickTemplateNumberPadKeys_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessDirectionalTemplate(DirectionalTemplateGroup.RStick, DirectionalTemplateType.NumberPad);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Right stick moves the mouse.
        /// </summary>
        void RStickTemplateMouseMove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessDirectionalTemplate(DirectionalTemplateGroup.RStick, DirectionalTemplateType.MouseMove);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Right stick drives the scroll wheel.
        /// </summary>
        void RStickTemplateMouseScroll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessDirectionalTemplate(DirectionalTemplateGroup.RStick, DirectionalTemplateType.MouseScroll);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// D-pad to the arrow keys. D-pad directions get plain KeyPress output, since GetStateValue
        /// gives its buttons only 0 or 1.
        /// </summary>
        void DPadTemplateArrowKeys_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessDirectionalTemplate(DirectionalTemplateGroup.DPad, DirectionalTemplateType.ArrowKeys);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// D-pad to W, A, S and D as key presses.
        /// </summary>
        void DPadTemplateAsdwKeys_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessDirectionalTemplate(DirectionalTemplateGroup.DPad, DirectionalTemplateType.AsdwKeys);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// D-pad to the number-pad direction keys as key presses.
        /// </summary>
        void DPadTemplateNumberPadKeys_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessDirectionalTemplate(DirectionalTemplateGroup.DPad, DirectionalTemplateType.NumberPad);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// D-pad moves the mouse, at full speed whenever a direction is held.
        /// </summary>
        void DPadTemplateMouseMove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessDirectionalTemplate(DirectionalTemplateGroup.DPad, DirectionalTemplateType.MouseMove);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// D-pad scrolls; a held button has value 1, which is the only value that yields a nonzero
        /// scroll amount.
        /// </summary>
        void DPadTemplateMouseScroll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ProcessDirectionalTemplate(DirectionalTemplateGroup.DPad, DirectionalTemplateType.MouseScroll);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Rewrites four direction items of the selected controller's layout in place. The group
        /// picks which four input types are looked up, and the layout picks the output types and
        /// keys written to them. The change is then saved together with every other preset.
        /// </summary>
        void ProcessDirectionalTemplate(DirectionalTemplateGroup group, DirectionalTemplateType type)
        {
            try
            {
                ConfigItem ConfigItemUp = null;
                ConfigItem ConfigItemRight = null;
                ConfigItem ConfigItemDown = null;
                ConfigItem ConfigItemLeft = null;
                // isAnalog picks AnalogKey for the sticks and KeyPress for the d-pad in the three
                // key layouts; the two mouse layouts don't read it.
                var isAnalog = false;
                // The layout goes to the controller selected within the selected preset. When that
                // is null, the four items stay null, the first assignment below throws, the catch
                // absorbs it, and nothing is changed or saved.
                var bc = SelectedPreset.SelectedController;
                switch (group)
                {
                    case DirectionalTemplateGroup.LStick:
                        if (bc != null)
                        {
                            // Items are found by input type rather than by position, so the order
                            // of the configuration array does not matter here.
                            ConfigItemUp = StorageItem.FindByInputType(bc.Config, ConfigInputTypes.LeftThumbUp);
                            ConfigItemRight = StorageItem.FindByInputType(bc.Config, ConfigInputTypes.LeftThumbRight);
                            ConfigItemDown = StorageItem.FindByInputType(bc.Config, ConfigInputTypes.LeftThumbDown);
                            ConfigItemLeft = StorageItem.FindByInputType(bc.Config, ConfigInputTypes.LeftThumbLeft);
                            isAnalog = true;
                        }
                        break;
                    case DirectionalTemplateGroup.RStick:
                        if (bc != null)
                        {
                            ConfigItemUp = StorageItem.FindByInputType(bc.Config, ConfigInputTypes.RightThumbUp);
                            ConfigItemRight = StorageItem.FindByInputType(bc.Config, ConfigInputTypes.RightThumbRight);
                            ConfigItemDown = StorageItem.FindByInputType(bc.Config, ConfigInputTypes.RightThumbDown);
                            ConfigItemLeft = StorageItem.FindByInputType(bc.Config, ConfigInputTypes.RightThumbLeft);
                            isAnalog = true;
                        }
                        break;
                    case DirectionalTemplateGroup.DPad:
                        if (bc != null)
                        {
                            ConfigItemUp = StorageItem.FindByInputType(bc.Config, ConfigInputTypes.ButtonDPadUp);
                            ConfigItemRight = StorageItem.FindByInputType(bc.Config, ConfigInputTypes.ButtonDPadRight);
                            ConfigItemDown = StorageItem.FindByInputType(bc.Config, ConfigInputTypes.ButtonDPadDown);
                            ConfigItemLeft = StorageItem.FindByInputType(bc.Config, ConfigInputTypes.ButtonDPadLeft);
                            isAnalog = false;
                        }
                        break;
                }
                // Every layout writes both the output type and the key of all four items, so
                // nothing from the previous layout of that group remains.
                switch (type)
                {
                    case DirectionalTemplateType.ArrowKeys:
                        ConfigItemUp.OutputType = isAnalog ? ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;
                        ConfigItemRight.OutputType = isAnalog ? ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;
                        ConfigItemDown.OutputType = isAnalog ? ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;
                        ConfigItemLeft.OutputType = isAnalog ? ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;
                        ConfigItemUp.AssignedKey = Key.Up;
                        ConfigItemRight.AssignedKey = Key.Right;
                        ConfigItemDown.AssignedKey = Key.Down;
                        ConfigItemLeft.AssignedKey = Key.Left;
                        break;
                    case DirectionalTemplateType.AsdwKeys:
                        ConfigItemUp.OutputType = isAnalog ? ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;
                        ConfigItemRight.OutputType = isAnalog ? ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;
                        ConfigItemDown.OutputType = isAnalog ? ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;
                        ConfigItemLeft.OutputType = isAnalog ? ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;
                        ConfigItemUp.AssignedKey = Key.W;
                        ConfigItemRight.AssignedKey = Key.D;
                        ConfigItemDown.AssignedKey = Key.S;
                        ConfigItemLeft.AssignedKey = Key.A;
                        break;
                    case DirectionalTemplateType.NumberPad:
                        ConfigItemUp.OutputType = isAnalog ? ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;
                        ConfigItemRight.OutputType = isAnalog ? ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;
                        ConfigItemDown.OutputType = isAnalog ? ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;
                        ConfigItemLeft.OutputType = isAnalog ? ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;
                        ConfigItemUp.AssignedKey = Key.NumberPad8;
                        ConfigItemRight.AssignedKey = Key.NumberPad6;
                        ConfigItemDown.AssignedKey = Key.NumberPad2;
                        ConfigItemLeft.AssignedKey = Key.NumberPad4;
                        break;
                    // Mouse layouts set the keys to None; ProcessElementState acts on mouse output
                    // types without reading the key.
                    case DirectionalTemplateType.MouseMove:
                        ConfigItemUp.OutputType = ConfigOutputTypes.MouseMoveUp;
                        ConfigItemRight.OutputType = ConfigOutputTypes.MouseMoveRight;
                        ConfigItemDown.OutputType = ConfigOutputTypes.MouseMoveDown;
                        ConfigItemLeft.OutputType = ConfigOutputTypes.MouseMoveLeft;
                        ConfigItemUp.AssignedKey = Key.None;
                        ConfigItemRight.AssignedKey = Key.None;
                        ConfigItemDown.AssignedKey = Key.None;
                        ConfigItemLeft.AssignedKey = Key.None;
                        break;
                    case DirectionalTemplateType.MouseScroll:
                        ConfigItemUp.OutputType = ConfigOutputTypes.MouseScrollUp;
                        ConfigItemRight.OutputType = ConfigOutputTypes.MouseScrollRight;
                        ConfigItemDown.OutputType = ConfigOutputTypes.MouseScrollDown;
                        ConfigItemLeft.OutputType = ConfigOutputTypes.MouseScrollLeft;
                        ConfigItemUp.AssignedKey = Key.None;
                        ConfigItemRight.AssignedKey = Key.None;
                        ConfigItemDown.AssignedKey = Key.None;
                        ConfigItemLeft.AssignedKey = Key.None;
                        break;
                }
                // Saves once, after all four items have been rewritten.
                SavePresets();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
