/*
 * Holds one named preset: a display name, two visibility flags for showing the name as text or as
 * an editable box, and five BindingControllers, one for any controller and one each for
 * controllers 1 to 4. Creating a preset creates all five controllers, each with its own XInput
 * Controller and an empty config.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace gamepad_map
{
    public class BindingPreset : INotifyPropertyChanged
    {
        #region Display
        string display = "";
        public string Display
        {
            get { return display; }
            set { display = value; NotifyPropertyChanged("Display"); }
        }
        #endregion

        #region TextBlockVisibility
        Visibility textBlockVisibility;
        public Visibility TextBlockVisibility
        {
            get { return textBlockVisibility; }
            set { textBlockVisibility = value; NotifyPropertyChanged("TextBlockVisibility"); }
        }
        #endregion

        #region TextBoxVisibility
        Visibility textBoxVisibility;
        public Visibility TextBoxVisibility
        {
            get { return textBoxVisibility; }
            set { textBoxVisibility = value; NotifyPropertyChanged("TextBoxVisibility"); }
        }
        #endregion

        #region Controllers
        BindingController[] controllers;
        public BindingController[] Controllers
        {
            get { return controllers; }
        }
        #endregion

        #region SelectedController
        private BindingController selectedController;
        public BindingController SelectedController
        {
            get { return selectedController; }
            // Setting this raises no PropertyChanged and does not check that the value is one of
            // Controllers.
            set { selectedController = value; }
        }
        #endregion

        #region BindingPreset
        public BindingPreset()
        {
            try
            {
                Display = "";
                // Starts with the text block shown and the text box hidden; Hidden still reserves
                // layout space, unlike Collapsed.
                TextBlockVisibility = Visibility.Visible;
                TextBoxVisibility = Visibility.Hidden;
                // The array index matches the controller: index 0 is AnyController and indexes 1
                // to 4 are Controller1 to Controller4.
                controllers = new BindingController[] { new BindingController(ControllerNumber.AnyController), new BindingController(ControllerNumber.Controller1), new BindingController(ControllerNumber.Controller2), new BindingController(ControllerNumber.Controller3), new BindingController(ControllerNumber.Controller4) };
                // Defaults to the AnyController entry.
                SelectedController = controllers[0];
            }
            catch (Exception) { }
        }
        #endregion

        #region Events - INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String name)
        {
            try
            {
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
            catch (Exception) { }
        }
        #endregion
    }
}
