/*
 * Holds the UI-facing state for one gamepad input: its label, output mapping text, on/off colour
 * and a value bar split into two star-sized widths. It is built from one ConfigItem and reads that
 * item's label, analog flag and directional flag once, in the constructor. The mapping text is
 * refreshed only when ConfigItemWasUpdated is called. Value, IsOutputOn and OverrideValue change
 * only through their Set methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace gamepad_map
{
    public class BindingElement : INotifyPropertyChanged
    {
        #region Public Properties
        string display = "";
        public string Display
        {
            get { return display; }
            set { display = value; NotifyPropertyChanged("Display"); }
        }

        string mapping = "";
        public string Mapping
        {
            get { return mapping; }
            set { mapping = value; NotifyPropertyChanged("Mapping"); }
        }

        Visibility labelVisibility;
        public Visibility LabelVisibility
        {
            get { return labelVisibility; }
            set { labelVisibility = value; NotifyPropertyChanged("LabelVisibility"); }
        }

        GridLength visualWidthOn;
        public GridLength VisualWidthOn
        {
            get { return visualWidthOn; }
            set { visualWidthOn = value; NotifyPropertyChanged("VisualWidthOn"); }
        }

        GridLength visualWidthOff;
        public GridLength VisualWidthOff
        {
            get { return visualWidthOff; }
            set { visualWidthOff = value; NotifyPropertyChanged("VisualWidthOff"); }
        }

        Brush foregroundBrush;
        public Brush ForegroundBrush
        {
            get { return foregroundBrush; }
            set { foregroundBrush = value; NotifyPropertyChanged("ForegroundBrush"); }
        }

        bool isKeyInputChecked;
        public bool IsKeyInputChecked
        {
            get { return isKeyInputChecked; }
            set { isKeyInputChecked = value; NotifyPropertyChanged("IsKeyInputChecked"); }
        }

        bool isAnalogMenuItemEnabled;
        public bool IsAnalogMenuItemEnabled
        {
            get { return isAnalogMenuItemEnabled; }
            set { isAnalogMenuItemEnabled = value; NotifyPropertyChanged("IsAnalogMenuItemEnabled"); }
        }

        public bool IsOutputOn { get; private set; }
        public float? OverrideValue { get; private set; }
        public float Value { get; private set; }
        #endregion

        #region Public Fields
        public List<Boolean> ActivationHistory = new List<Boolean>();
        public ConfigItem ConfigItem;
        #endregion

        #region BindingElement
        public BindingElement(ConfigItem configItem)
        {
            try
            {
                ConfigItem = configItem;
                Display = ConfigItem.GetInputTypeString() + ": ";
                IsAnalogMenuItemEnabled = configItem.IsAnalog();
                LabelVisibility = configItem.IsDirectional() ? Visibility.Collapsed : Visibility.Visible; //UI label hidden for virtual axis binding elements

                // Pre-fills 20 false entries. This loop runs after the ConfigItem calls, so an
                // exception in any of them leaves the history empty.
                for (int i = 0; i < 20; i++)
                {
                    ActivationHistory.Add(false);
                }
            }
            catch (Exception) { }
        }
        #endregion

        #region BindingElement - public functions
        /// <summary>
        /// Mapping stays an empty string until this runs. It re-reads the ConfigItem, so call it
        /// after changing that item for the UI to show the new mapping.
        /// </summary>
        public void ConfigItemWasUpdated()
        {
            try
            {
                Mapping = ConfigItem.GetOutputMappingString();
            }
            catch (Exception) { }
        }

        public void SetIsOutputOn(bool isOn)
        {
            try
            {
                IsOutputOn = isOn;
                // Only ForegroundBrush raises PropertyChanged here; the change to IsOutputOn is
                // not announced.
                ForegroundBrush = isOn ? Brushes.White : Brushes.Silver;
            }
            catch (Exception) { }
        }

        public void SetOverrideValue(float? value)
        {
            try
            {
                // No PropertyChanged is raised for OverrideValue.
                OverrideValue = value;
            }
            catch (Exception) { }
        }

        public void SetValue(float value)
        {
            try
            {
                Value = value;
                NotifyPropertyChanged("Value");
                // Both widths are star units in the proportion Value : (1 - Value). For example,
                // Value 0.3 gives 75* and 175*, a 30/70 split. If Value is outside 0 to 1, one
                // width is negative and GridLength throws, so the catch leaves a width at its old
                // value.
                VisualWidthOn = new GridLength(Value * 250, GridUnitType.Star);
                VisualWidthOff = new GridLength((1 - Value) * 250, GridUnitType.Star);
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
    } //BindingElement
}
