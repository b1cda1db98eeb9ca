/*
 * Presents one BindingElement, taken from the control's DataContext, and lets the user change what
 * it outputs. Each context menu handler writes an output type into Element.ConfigItem, and for the
 * clear and media entries an assigned key as well. It then calls ConfigItemWasUpdated and raises
 * the static ElementChanged event. ContextButton_Click reads the current ConfigItem to refresh the
 * menu's checked and enabled states just before opening it, so the menu reflects changes made
 * since it was last shown. The key input toggle raises ElementSelected when it becomes checked,
 * and the override grid turns a mouse press and drag into a 0 to 1 override value that is cleared
 * on release.
 */
using gamepad_map.Licensing;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Key = SharpDX.DirectInput.Key;

namespace gamepad_map
{
    public partial class ElementUI : UserControl
    {
        #region Properties

        /// <summary>
        /// The DataContext is read on every access rather than cached, so a rebound DataContext is
        /// seen at once. This yields null when the DataContext is not a BindingElement, and a
        /// handler that uses it then throws at that access, where its catch ends the handler.
        /// </summary>
        public BindingElement Element
        {
            get
            {
                return this.DataContext as BindingElement;
            }
        }

        #endregion

        /// <summary>
        /// Static, so subscribers hear from every ElementUI instance; the sender is the control and
        /// the argument is its element. Raised only when the key input toggle becomes checked.
        /// </summary>
        public static event EventHandler<BindingElement> ElementSelected;
        /// <summary>
        /// Raised by each menu handler after the ConfigItem has been changed and
        /// ConfigItemWasUpdated has run, so listeners see the updated configuration.
        /// </summary>
        public static event EventHandler<BindingElement> ElementChanged;

        #region Constructors

        public ElementUI()
        {
            try
            {
                InitializeComponent();

                // InitializeComponent above creates the named controls, so these subscriptions
                // must come after it.
                this.clearMenuItem.Click += new RoutedEventHandler(ClearMenuItem_Click);
                this.keyPressMenuItem.Click += new RoutedEventHandler(KeyPressMenuItem_Click);
                this.analogKeyMenuItem.Click += new RoutedEventHandler(AnalogKeyMenuItem_Click);

                this.playPauseMenuItem.Click += new RoutedEventHandler(PlayPauseMenuItem_Click);
                this.stopMenuItem.Click += new RoutedEventHandler(StopMenuItem_Click);
                this.muteMenuItem.Click += new RoutedEventHandler(MuteMenuItem_Click);
                this.volumeUpMenuItem.Click += new RoutedEventHandler(VolumeUpMenuItem_Click);
                this.volumeDownMenuItem.Click += new RoutedEventHandler(VolumeDownMenuItem_Click);
                this.nextTrackMenuItem.Click += new RoutedEventHandler(NextTrackMenuItem_Click);
                this.previousTrackMenuItem.Click += new RoutedEventHandler(PreviousTrackMenuItem_Click);

                this.leftMouseButtonMenuItem.Click += new RoutedEventHandler(LeftMouseButtonMenuItem_Click);
                this.middleMouseButtonMenuItem.Click += new RoutedEventHandler(MiddleMouseButtonMenuItem_Click);
                this.rightMouseButtonMenuItem.Click += new RoutedEventHandler(RightMouseButtonMenuItem_Click);

                this.moveMouseLeftMenuItem.Click += new RoutedEventHandler(MoveMouseLeftMenuItem_Click);
                this.moveMouseUpMenuItem.Click += new RoutedEventHandler(MoveMouseUpMenuItem_Click);
                this.moveMouseRightMenuItem.Click += new RoutedEventHandler(MoveMouseRightMenuItem_Click);
                this.moveMouseDownMenuItem.Click += new RoutedEventHandler(MoveMouseDownMenuItem_Click);

                this.scrollMouseLeftMenuItem.Click += new RoutedEventHandler(ScrollMouseLeftMenuItem_Click);
                this.scrollMouseUpMenuItem.Click += new RoutedEventHandler(ScrollMouseUpMenuItem_Click);
                this.scrollMouseRightMenuItem.Click += new RoutedEventHandler(ScrollMouseRightMenuItem_Click);
                this.scrollMouseDownMenuItem.Click += new RoutedEventHandler(ScrollMouseDownMenuItem_Click);

                this.keyInputToggleButton.Click += new RoutedEventHandler(KeyInputToggleButton_Click);
                // Press, drag and release on the override grid form one gesture: MouseDown
                // captures the mouse, MouseMove acts only while captured, and MouseUp releases it.
                this.overrideGrid.MouseDown += new MouseButtonEventHandler(OverrideGrid_MouseDown);
                this.overrideGrid.MouseUp += new MouseButtonEventHandler(OverrideGrid_MouseUp);
                this.overrideGrid.MouseMove += new MouseEventHandler(OverrideGrid_MouseMove);
            }
            catch (Exception ex) { }
        }

        #endregion

        #region Private Methods

        private void ClearMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Resets to the element's default state, with analog inputs going back to
                // AnalogKey and all others to KeyPress, and no key assigned. ContextButton_Click
                // compares against this same default to decide whether this item is enabled.
                Element.ConfigItem.OutputType = (Element.ConfigItem.IsAnalog()) ? ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;
                Element.ConfigItem.AssignedKey = Key.None;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void KeyPressMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Changes only the output type; any key assigned earlier is kept, so switching
                // back from a mouse type restores the previous key binding.
                Element.ConfigItem.OutputType = ConfigOutputTypes.KeyPress;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void AnalogKeyMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Like KeyPressMenuItem_Click, this keeps the assigned key and only switches the
                // output to AnalogKey.
                Element.ConfigItem.OutputType = ConfigOutputTypes.AnalogKey;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void PlayPauseMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Media entries are key presses of a fixed key, so both the output type and the
                // key are overwritten, replacing whatever key was assigned before.
                Element.ConfigItem.OutputType = ConfigOutputTypes.KeyPress;
                Element.ConfigItem.AssignedKey = Key.PlayPause;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void StopMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Element.ConfigItem.OutputType = ConfigOutputTypes.KeyPress;
                // Same pattern as PlayPauseMenuItem_Click, using the media stop key.
                Element.ConfigItem.AssignedKey = Key.MediaStop;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void MuteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Element.ConfigItem.OutputType = ConfigOutputTypes.KeyPress;
                // Same pattern, using the mute key.
                Element.ConfigItem.AssignedKey = Key.Mute;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void VolumeUpMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Element.ConfigItem.OutputType = ConfigOutputTypes.KeyPress;
                // Same pattern, using the volume up key; the volume down, next track and previous
                // track handlers below differ only in the key.
                Element.ConfigItem.AssignedKey = Key.VolumeUp;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void VolumeDownMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Element.ConfigItem.OutputType = ConfigOutputTypes.KeyPress;
                Element.ConfigItem.AssignedKey = Key.VolumeDown;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void NextTrackMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Element.ConfigItem.OutputType = ConfigOutputTypes.KeyPress;
                Element.ConfigItem.AssignedKey = Key.NextTrack;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void PreviousTrackMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Element.ConfigItem.OutputType = ConfigOutputTypes.KeyPress;
                Element.ConfigItem.AssignedKey = Key.PreviousTrack;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void LeftMouseButtonMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Mouse button outputs encode the button in the output type itself. AssignedKey is
                // left untouched, so a key set earlier stays stored and comes back if the user
                // later picks KeyPress or AnalogKey.
                Element.ConfigItem.OutputType = ConfigOutputTypes.MouseButtonLeft;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void MiddleMouseButtonMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Element.ConfigItem.OutputType = ConfigOutputTypes.MouseButtonMiddle;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void RightMouseButtonMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Element.ConfigItem.OutputType = ConfigOutputTypes.MouseButtonRight;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void MoveMouseLeftMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Mouse move directions, like the buttons, are chosen purely by output type with
                // the assigned key unchanged.
                Element.ConfigItem.OutputType = ConfigOutputTypes.MouseMoveLeft;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void MoveMouseUpMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Element.ConfigItem.OutputType = ConfigOutputTypes.MouseMoveUp;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void MoveMouseRightMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Element.ConfigItem.OutputType = ConfigOutputTypes.MouseMoveRight;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void MoveMouseDownMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Element.ConfigItem.OutputType = ConfigOutputTypes.MouseMoveDown;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void ScrollMouseLeftMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Scroll directions follow the same rule: one output type per direction, with the
                // key unchanged.
                Element.ConfigItem.OutputType = ConfigOutputTypes.MouseScrollLeft;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void ScrollMouseUpMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Element.ConfigItem.OutputType = ConfigOutputTypes.MouseScrollUp;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void ScrollMouseRightMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Element.ConfigItem.OutputType = ConfigOutputTypes.MouseScrollRight;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        private void ScrollMouseDownMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Element.ConfigItem.OutputType = ConfigOutputTypes.MouseScrollDown;
                Element.ConfigItemWasUpdated();
                ElementChanged(this, this.Element);
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Only the checked transition matters. Focus moves to the toggle so keyboard focus lands
        /// on it, and ElementSelected tells listeners which element is waiting for input.
        /// Unchecking raises nothing.
        /// </summary>
        private void KeyInputToggleButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // raise the ElementSelected event if the toggle button was checked
                // otherwise there is no need to notify the main window

                if (this.keyInputToggleButton.IsChecked.Value)
                {
                    (sender as ToggleButton).Focusable = true;
                    (sender as ToggleButton).Focus();

                    // ElementSelected may have no subscribers, so it is checked for null before
                    // being raised.
                    if (ElementSelected != null)
                    {
                        ElementSelected(this, this.Element);
                    }
                }
                
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Opens the button's context menu below the button after syncing every menu item's state
        /// from the current ConfigItem on each click.
        /// </summary>
        private void ContextButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // HACK: enabled in-line styling of the context menus using this type of bindings
                // is not possible 1) because the values are constant  and not updated automatically
                // and 2) because binding to custom dependency properties with multiple values (in
                // this case ContextMenus used for BindingElement that can be both keys and mouse)
                // isn't supported in XAML (because that would require a BindingElement instance in
                // the XAML namespace, which is outside the scope of the XAML language). The only valid
                // solution seems to be lazy-updating the whole thing when the button is clicked...

                ConfigOutputTypes outputType = (this.Element.ConfigItem.IsAnalog()) ?
                ConfigOutputTypes.AnalogKey : ConfigOutputTypes.KeyPress;

                // Clear is enabled only when there is something to clear. For example, an analog
                // element with OutputType AnalogKey and AssignedKey None gives false || false, so
                // Clear is disabled. Assigning any key or choosing a mouse type enables it.
                this.clearMenuItem.IsEnabled =
                    this.Element.ConfigItem.OutputType != outputType ||
                    this.Element.ConfigItem.AssignedKey != Key.None;

                // At most one of these items is checked, the one matching the current output type.
                // Media items get no checked state here, and since they set KeyPress, choosing one
                // shows the key press item as checked.
                this.keyPressMenuItem.IsChecked =
                    (this.Element.ConfigItem.OutputType == ConfigOutputTypes.KeyPress);
                this.analogKeyMenuItem.IsChecked =
                    (this.Element.ConfigItem.OutputType == ConfigOutputTypes.AnalogKey);

                this.leftMouseButtonMenuItem.IsChecked =
                    (this.Element.ConfigItem.OutputType == ConfigOutputTypes.MouseButtonLeft);
                this.middleMouseButtonMenuItem.IsChecked =
                    (this.Element.ConfigItem.OutputType == ConfigOutputTypes.MouseButtonMiddle);
                this.rightMouseButtonMenuItem.IsChecked =
                    (this.Element.ConfigItem.OutputType == ConfigOutputTypes.MouseButtonRight);

                this.moveMouseLeftMenuItem.IsChecked =
                    (this.Element.ConfigItem.OutputType == ConfigOutputTypes.MouseMoveLeft);
                this.moveMouseUpMenuItem.IsChecked =
                    (this.Element.ConfigItem.OutputType == ConfigOutputTypes.MouseMoveUp);
                this.moveMouseRightMenuItem.IsChecked =
                    (this.Element.ConfigItem.OutputType == ConfigOutputTypes.MouseMoveRight);
                this.moveMouseDownMenuItem.IsChecked =
                    (this.Element.ConfigItem.OutputType == ConfigOutputTypes.MouseMoveDown);

                this.scrollMouseLeftMenuItem.IsChecked =
                    (this.Element.ConfigItem.OutputType == ConfigOutputTypes.MouseScrollLeft);
                this.scrollMouseUpMenuItem.IsChecked =
                    (this.Element.ConfigItem.OutputType == ConfigOutputTypes.MouseScrollUp);
                this.scrollMouseRightMenuItem.IsChecked =
                    (this.Element.ConfigItem.OutputType == ConfigOutputTypes.MouseScrollRight);
                this.scrollMouseDownMenuItem.IsChecked =
                    (this.Element.ConfigItem.OutputType == ConfigOutputTypes.MouseScrollDown);

                // PlacementTarget and Placement are set before IsOpen, so the menu opens directly
                // under the clicked button rather than at its default position.
                Button button = sender as Button;
                ContextMenu menu = button.ContextMenu;
                menu.Placement = PlacementMode.Bottom;
                menu.PlacementTarget = button;
                menu.IsOpen = true;
            }
            catch (Exception ex) { }
        }

        private void OverrideGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Maps the press position to a fraction of the grid's rendered width, clamped to
                // the range 0 to 1. For example, width 200 and X 50 gives 0.25, and X -10 gives 0.
                this.Element.SetOverrideValue((float)Math.Min(Math.Max(e.GetPosition(this.overrideGrid).X / this.overrideGrid.RenderSize.Width, 0), 1));
                // Capturing after setting the value keeps move and up events coming to the grid
                // even when the pointer leaves it during the drag.
                this.overrideGrid.CaptureMouse();
            }
            catch (Exception ex) { }
        }

        private void OverrideGrid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Passing null removes the override, so the element stops being forced once the
                // button is released. Releasing capture then ends the drag so MouseMove stops
                // updating.
                this.Element.SetOverrideValue(null);
                this.overrideGrid.ReleaseMouseCapture();
            }
            catch (Exception ex) { }
        }

        private void OverrideGrid_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Without this check, plain hovering over the grid would change the value; the
                // capture check limits updates to an active drag.
                if (this.overrideGrid.IsMouseCaptured)
                {
                    // While the mouse is captured the pointer can travel past the grid's edges, so
                    // the clamp matters here. For example, X 250 on a 200-wide grid gives 1.
                    this.Element.SetOverrideValue((float)Math.Min(Math.Max(e.GetPosition(this.overrideGrid).X / this.overrideGrid.RenderSize.Width, 0), 1));
                }
            }
            catch (Exception ex) { }
        }

        #endregion
    }
}
