/*
 * Wires the window's New, Copy and Paste commands and several menu items to actions on presets and
 * on the selected controller's layout. New appends a preset with the first free numbered name.
 * Copy and Show text both render the selected controller's configuration through ConfigSerializer.
 * Paste and the four stock-layout items replace that configuration through ReplaceCurrentConfig,
 * which also saves. Two user32 imports let Show text put the serialized text into a Notepad window
 * it starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;

namespace gamepad_map
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Finds a child window of hwndParent by class and title; ShowTextMenuItem_Click uses it to
        /// reach Notepad's edit control.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "FindWindowEx")]
        public static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

        /// <summary>
        /// The overload with a string lParam suits text messages such as set-text, where the string
        /// goes in as the message's pointer argument.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int uMsg, int wParam, string lParam);

        /// <summary>
        /// Called once from the constructor. Adding the bindings to the window's CommandBindings
        /// lets the standard New, Copy and Paste gestures, and any control using those commands,
        /// reach the handlers below.
        /// </summary>
        void InitCommandBindings()
        {
            try
            {
                var newCommandBinding = new CommandBinding(ApplicationCommands.New);
                newCommandBinding.Executed += NewCommandBinding_Executed;
                CommandBindings.Add(newCommandBinding);

                var copyCommandBinding = new CommandBinding(ApplicationCommands.Copy);
                copyCommandBinding.Executed += CopyCommandBinding_Executed;
                CommandBindings.Add(copyCommandBinding);

                var pasteCommandBinding = new CommandBinding(ApplicationCommands.Paste);
                pasteCommandBinding.Executed += PasteCommandBinding_Executed;
                CommandBindings.Add(pasteCommandBinding);

                mediaMenuItem.Click += MediaMenuItem_Click;
                firstPersonMenuItem.Click += FirstPersonMenuItem_Click;
                racingMenuItem.Click += RacingMenuItem_Click;
                clearMenuItem.Click += ClearMenuItem_Click;
                controlPanelMenuItem.Click += ControlPanelMenuItem_Click;
                showTextMenuItem.Click += ShowTextMenuItem_Click;
            }
            catch (Exception ex)
            {
            }
        }

        void NewCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                var existingNames = new List<string>();
                foreach (var preset in presets)
                {
                    existingNames.Add(preset.Display);
                }
                // Counts up from 1 and keeps the first "Preset N" not already taken: with "Preset
                // 1" and "Preset 3" present, the loop stops at "Preset 2".
                var number = 0;
                var name = "";
                do
                {
                    number++;
                    name = "Preset " + number.ToString();
                } while (existingNames.Contains(name));
                var newPreset = new BindingPreset();
                newPreset.Display = name;
                presets.Add(newPreset);
                // presets is a plain List with no change notification, so the list box is
                // refreshed by hand to show the new entry.
                presetListBox.Items.Refresh();
                // Add appends, so Last() is the new preset; selecting it fires
                // presetListBox_SelectionChanged, which saves the list.
                presetListBox.SelectedItem = presets.Last();
            }
            catch (Exception ex)
            {
            }
        }

        void CopyCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Copies the layout of the selected preset's selected controller as text. With no
                // preset selected the property access throws, the catch absorbs it and the
                // clipboard is left unchanged.
                Clipboard.SetText(ConfigSerializer.SerializeController(SelectedPreset.SelectedController.Config));
            }
            catch (Exception ex)
            {
            }
        }

        void PasteCommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // A null result is ignored, so the current layout is replaced only by clipboard
                // text that deserializes to a configuration.
                var config = ConfigSerializer.DeserializeController(Clipboard.GetText());
                if (config != null)
                {
                    ReplaceCurrentConfig(config);
                }
            }
            catch (Exception ex)
            {
            }
        }

        void MediaMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each stock-layout item overwrites only the controller selected in the controller
                // list, using a fresh array from the matching factory in StockPresets.
                ReplaceCurrentConfig(CreateMediaConfig());
            }
            catch (Exception ex)
            {
            }
        }

        void FirstPersonMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ReplaceCurrentConfig(CreateFirstPersonConfig());
            }
            catch (Exception ex)
            {
            }
        }

        void RacingMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ReplaceCurrentConfig(CreateRacingConfig());
            }
            catch (Exception ex)
            {
            }
        }

        void ClearMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ReplaceCurrentConfig(CreateEmptyConfig());
            }
            catch (Exception ex)
            {
            }
        }

        void ControlPanelMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // cmd.exe runs the command so that %windir% gets expanded. With shell execute off
                // and no window created, no console appears beside the joystick applet.
                var process = new System.Diagnostics.Process
                {
                    StartInfo =
                    {
                        FileName = "cmd.exe",
                        Arguments = "/c rundll32.exe shell32.dll,Control_RunDLL %windir%\\system32\\joy.cpl",
                        UseShellExecute = false,
                        CreateNoWindow = true
                    }
                };
                process.Start();
                // Disposing the Process object releases only its handle; the started command keeps
                // running.
                process.Dispose();
            }
            catch (Exception ex)
            {
            }
        }

        void ShowTextMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var text = ConfigSerializer.SerializeController(SelectedPreset.SelectedController.Config);
                var process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("notepad.exe"));
                // Waits until Notepad can take input, so its main window and edit control exist
                // before the message is sent.
                process.WaitForInputIdle();
                if (process != null)
                {
                    const int wmSetText = 12;
                    // WM_SETTEXT goes to the first child window of class Edit, which replaces the
                    // empty document's text with the serialized layout.
                    SendMessage(FindWindowEx(process.MainWindowHandle, IntPtr.Zero, "Edit", null), wmSetText, 0, text);
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
