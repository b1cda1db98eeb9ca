/*
 * Holds the preset list and its persistence. presets and the list box selection are the shared
 * state: SelectedPreset reads the list box, and most edits end in SavePresets. SavePresets writes
 * every preset as serialized text into application settings along with the selected index. At
 * start, LoadStorageItemsOrDefaults rebuilds presets from those strings, falls back to three stock
 * presets when none load, and restores the selection. Controllers sit in a fixed order: index 0 is
 * the any-controller layout and 1 to 4 the numbered ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace gamepad_map
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns the same list object the window edits, not a copy.
        /// </summary>
        public List<BindingPreset> Presets
        {
            get
            {
                return presets;
            }
        }

        /// <summary>
        /// Read from the list box on each access, so it is null whenever nothing is selected.
        /// </summary>
        public BindingPreset SelectedPreset
        {
            get
            {
                return presetListBox.SelectedItem as BindingPreset;
            }
        }

        /// <summary>
        /// Raises PropertyChanged on the window, which is its own DataContext. Raising it for
        /// SelectedPreset after a selection change or layout replacement makes bindings on that
        /// property read it again.
        /// </summary>
        void NotifyPropertyChanged(string name)
        {
            try
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The selection handlers are attached before loading, so setting the restored index in
        /// LoadStorageItemsOrDefaults already saves once.
        /// </summary>
        void InitPreset()
        {
            try
            {
                Closed += Presets_Closed;
                presetListBox.PreviewKeyDown += PresetListBox_PreviewKeyDown;
                presetListBox.SelectionChanged += presetListBox_SelectionChanged;
                controllerListBox.PreviewKeyDown += ControllerListBox_PreviewKeyDown;
                controllerListBox.SelectionChanged += ControllerListBox_SelectionChanged;
                LoadStorageItemsOrDefaults();
            }
            catch (Exception ex)
            {
            }
        }

        void Presets_Closed(object sender, EventArgs e)
        {
            try
            {
                // Saves on close as well as after each edit.
                SavePresets();
            }
            catch (Exception ex)
            {
            }
        }

        void PresetListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Marks navigation keys as handled so they never move the preset selection,
                // including arrow keys produced by mappings while this window is in front.
                switch (e.Key)
                {
                    case Key.Up:
                    case Key.Down:
                    case Key.PageDown:
                    case Key.PageUp:
                    case Key.Home:
                    case Key.End:
                        e.Handled = true;
                        break;
                }
            }
            catch (Exception ex)
            {
            }
        }

        void presetListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // An empty selection is neither announced nor saved.
                if (presetListBox.SelectedItem != null)
                {
                    NotifyPropertyChanged("SelectedPreset");
                    SavePresets();
                }
            }
            catch (Exception ex)
            {
            }
        }

        void ControllerListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Same rule for the controller list: navigation keys never change which controller
                // is selected.
                switch (e.Key)
                {
                    case Key.Up:
                    case Key.Down:
                    case Key.PageDown:
                    case Key.PageUp:
                    case Key.Home:
                    case Key.End:
                        e.Handled = true;
                        break;
                }
            }
            catch (Exception ex)
            {
            }
        }

        void ControllerListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (controllerListBox.SelectedItem != null)
                {
                    NotifyPropertyChanged("SelectedPreset");
                    SavePresets();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The menu's Tag holds the toggle button stored by PresetToggleButton_Click; the button
        /// stays checked while its menu is open.
        /// </summary>
        void PresetContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            try
            {
                ((sender as ContextMenu).Tag as ToggleButton).IsChecked = true;
            }
            catch (Exception ex)
            {
            }
        }

        void PresetContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            try
            {
                ((sender as ContextMenu).Tag as ToggleButton).IsChecked = false;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Deserializes each stored string and skips those that give null. A failure anywhere gives
        /// an empty list, which the caller treats as no saved presets.
        /// </summary>
        List<StorageItem> LoadStorageItems()
        {
            try
            {
                var storageItems = new List<StorageItem>();
                foreach (var presetString in Properties.Settings.Default.StoredPresets)
                {
                    var storageItem = ConfigSerializer.DeserializePreset(presetString);
                    if (storageItem != null)
                    {
                        storageItems.Add(storageItem);
                    }
                }
                return storageItems;
            }
            catch (Exception ex)
            {
            }
            return new List<StorageItem>();
        }

        void LoadStorageItemsOrDefaults()
        {
            try
            {
                var storageItems = LoadStorageItems();
                // First run, or nothing usable saved: three stock presets, each with its stock
                // layout in the any-controller slot, empty layouts in the four numbered slots, and
                // controller 0 selected.
                if (storageItems.Count == 0)
                {
                    storageItems.Add(new StorageItem("Media", CreateMediaConfig(), CreateEmptyConfig(), CreateEmptyConfig(), CreateEmptyConfig(), CreateEmptyConfig(), 0));
                    storageItems.Add(new StorageItem("First-person", CreateFirstPersonConfig(), CreateEmptyConfig(), CreateEmptyConfig(), CreateEmptyConfig(), CreateEmptyConfig(), 0));
                    storageItems.Add(new StorageItem("Racing", CreateRacingConfig(), CreateEmptyConfig(), CreateEmptyConfig(), CreateEmptyConfig(), CreateEmptyConfig(), 0));
                }
                foreach (var storageItem in storageItems)
                {
                    var bp = new BindingPreset();
                    // The slot order is fixed and matches SavePresets: Controllers[0] gets the
                    // any-controller layout and 1 to 4 the numbered ones.
                    bp.Controllers[0].SetConfig(storageItem.ConfigItemsAny);
                    bp.Controllers[1].SetConfig(storageItem.ConfigItems0);
                    bp.Controllers[2].SetConfig(storageItem.ConfigItems1);
                    bp.Controllers[3].SetConfig(storageItem.ConfigItems2);
                    bp.Controllers[4].SetConfig(storageItem.ConfigItems3);
                    bp.Display = storageItem.Name;
                    // The stored number is used as an index into Controllers. SavePresets writes
                    // it from ControllerNumber, so each controller's enum value must equal its
                    // slot.
                    bp.SelectedController = bp.Controllers[storageItem.SelectedController];
                    presets.Add(bp);
                }
                presetListBox.Items.Refresh();
                var index = Properties.Settings.Default.SelectedPresetIndex;
                // An index outside the list falls back to the first preset: with three presets, a
                // saved 5 or -1 selects 0.
                if (index < 0 || index >= presets.Count)
                {
                    index = 0;
                }
                presetListBox.SelectedIndex = index;
                presetListBox.Focusable = true;
                presetListBox.Focus();
            }
            catch (Exception ex)
            {
            }
        }

        void ReplaceCurrentConfig(ConfigItem[] config)
        {
            try
            {
                (controllerListBox.SelectedItem as BindingController).SetConfig(config);
                NotifyPropertyChanged("SelectedPreset");
                SavePresets();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Rebuilds the whole StoredPresets collection from presets in list order on every call.
        /// The five controller slots go in the order LoadStorageItemsOrDefaults reads them, and the
        /// list box's selected index is stored with them.
        /// </summary>
        void SavePresets()
        {
            try
            {
                var storedPresets = new StringCollection();
                foreach (var preset in presets)
                {
                    var gamepadConfigAny = preset.Controllers[0].Config;
                    var gamepadConfig0 = preset.Controllers[1].Config;
                    var gamepadConfig1 = preset.Controllers[2].Config;
                    var gamepadConfig2 = preset.Controllers[3].Config;
                    var gamepadConfig3 = preset.Controllers[4].Config;
                    // The selected controller is saved as its ControllerNumber value, which is
                    // read back as an index into Controllers.
                    var storageItem = new StorageItem(preset.Display, gamepadConfigAny, gamepadConfig0, gamepadConfig1, gamepadConfig2, gamepadConfig3, (int)preset.SelectedController.ControllerNumber);
                    storedPresets.Add(ConfigSerializer.SerializePreset(storageItem));
                }
                Properties.Settings.Default.StoredPresets = storedPresets;
                Properties.Settings.Default.SelectedPresetIndex = presetListBox.SelectedIndex;
                Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
            }
        }

    }
}
