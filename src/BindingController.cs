/*
 * Builds the binding state for one gamepad slot: it maps a ControllerNumber to an XInput user
 * index, opens a SharpDX Controller for that index, and turns a ConfigItem array into one
 * BindingElement per input. The constructor ends by calling SetConfig with
 * MainWindow.CreateEmptyConfig(), so a new instance already has its elements. SetConfig can be
 * called again later to swap in another configuration. It sets Config to the array before building
 * the element properties and the Elements array from it. Display is the only member here that
 * raises PropertyChanged.
 */
using SharpDX.XInput;
using System;
using System.ComponentModel;

namespace gamepad_map
{
    public class BindingController : INotifyPropertyChanged
    {
        #region Public Properties
        string display = "";
        public string Display
        {
            get { return display; }
            // Every set raises PropertyChanged, even when the value is unchanged.
            set { display = value; NotifyPropertyChanged("Display"); }
        }

        /// <summary>
        /// Returns the array built by the last completed SetConfig. It has no setter and raises no
        /// change notification, so a caller holding an earlier array keeps the earlier elements
        /// after SetConfig replaces it.
        /// </summary>
        public BindingElement[] Elements
        {
            get { return elements; }
        }

        /// <summary>
        /// These are public fields rather than properties, so assigning them raises no
        /// PropertyChanged.
        /// </summary>
        public ControllerNumber ControllerNumber;
        public Controller XInputController;
        public ConfigItem[] Config;
        #endregion

        #region Private Properties
        BindingElement[] elements;
        #endregion

        #region BindingElements
        /// <summary>
        /// SetConfig replaces each element property with a new BindingElement, so references taken
        /// earlier still point at elements from the previous config.
        /// </summary>
        public BindingElement LeftTrigger { get; private set; }
        public BindingElement ButtonLeftShoulder { get; private set; }

        public BindingElement ButtonLeftThumb { get; private set; }
        public BindingElement LeftThumbUp { get; private set; }
        public BindingElement LeftThumbRight { get; private set; }
        public BindingElement LeftThumbDown { get; private set; }
        public BindingElement LeftThumbLeft { get; private set; }

        public BindingElement ButtonDPadUp { get; private set; }
        public BindingElement ButtonDPadRight { get; private set; }
        public BindingElement ButtonDPadDown { get; private set; }
        public BindingElement ButtonDPadLeft { get; private set; }

        public BindingElement ButtonBack { get; private set; }

        public BindingElement RightTrigger { get; private set; }
        public BindingElement ButtonRightShoulder { get; private set; }

        public BindingElement ButtonRightThumb { get; private set; }
        public BindingElement RightThumbUp { get; private set; }
        public BindingElement RightThumbRight { get; private set; }
        public BindingElement RightThumbDown { get; private set; }
        public BindingElement RightThumbLeft { get; private set; }

        public BindingElement ButtonY { get; private set; }
        public BindingElement ButtonB { get; private set; }
        public BindingElement ButtonA { get; private set; }
        public BindingElement ButtonX { get; private set; }

        public BindingElement ButtonStart { get; private set; }
        #endregion

        #region BindingController
        public BindingController(ControllerNumber controllerNumber)
        {
            // All work sits in a try with an empty catch, so a failure while creating the XInput
            // Controller or the empty config leaves the object partly set up and reports no error.
            try
            {
                Display = "";
                ControllerNumber = controllerNumber;
                // Starts as UserIndex.Any, so a ControllerNumber not listed in the switch also
                // reads from any controller. For example, Controller2 becomes UserIndex.Two.
                UserIndex userIndex = UserIndex.Any;
                switch (controllerNumber)
                {
                    case ControllerNumber.AnyController:
                        userIndex = UserIndex.Any;
                        break;
                    case ControllerNumber.Controller1:
                        userIndex = UserIndex.One;
                        break;
                    case ControllerNumber.Controller2:
                        userIndex = UserIndex.Two;
                        break;
                    case ControllerNumber.Controller3:
                        userIndex = UserIndex.Three;
                        break;
                    case ControllerNumber.Controller4:
                        userIndex = UserIndex.Four;
                        break;
                }
                // SetConfig leaves this untouched, so swapping configs keeps the same device slot.
                XInputController = new Controller(userIndex);
                // Runs last, so the elements exist before any real configuration is loaded.
                SetConfig(MainWindow.CreateEmptyConfig());
            }
            catch (Exception) { }
        }
        #endregion

        #region BindingController - public functions
        /// <summary>
        /// Each of the 24 inputs gets a fresh BindingElement built from the ConfigItem that
        /// StorageItem.FindByInputType returns for that input type.
        /// </summary>
        public void SetConfig(ConfigItem[] config)
        {
            try
            {
                // Config is stored before the elements are built. If a later lookup or constructor
                // throws, the empty catch leaves Config new while elements and the properties not
                // yet reached still belong to the previous config.
                Config = config;

                LeftTrigger = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.LeftTrigger));
                ButtonLeftShoulder = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.ButtonLeftShoulder));

                ButtonLeftThumb = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.ButtonLeftThumb));
                LeftThumbUp = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.LeftThumbUp));
                LeftThumbRight = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.LeftThumbRight));
                LeftThumbDown = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.LeftThumbDown));
                LeftThumbLeft = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.LeftThumbLeft));

                ButtonDPadUp = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.ButtonDPadUp));
                ButtonDPadRight = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.ButtonDPadRight));
                ButtonDPadDown = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.ButtonDPadDown));
                ButtonDPadLeft = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.ButtonDPadLeft));

                ButtonBack = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.ButtonBack));

                RightTrigger = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.RightTrigger));
                ButtonRightShoulder = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.ButtonRightShoulder));

                ButtonRightThumb = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.ButtonRightThumb));
                RightThumbUp = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.RightThumbUp));
                RightThumbRight = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.RightThumbRight));
                RightThumbDown = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.RightThumbDown));
                RightThumbLeft = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.RightThumbLeft));

                ButtonY = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.ButtonY));
                ButtonB = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.ButtonB));
                ButtonA = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.ButtonA));
                ButtonX = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.ButtonX));

                ButtonStart = new BindingElement(StorageItem.FindByInputType(config, ConfigInputTypes.ButtonStart));

                // This order fixes the order of Elements: left-side inputs first, then Back, then
                // the right-side inputs, then face buttons Y, B, A, X, with Start last. Anything
                // that reads Elements by position sees this order.
                elements = new BindingElement[] { LeftTrigger, ButtonLeftShoulder, ButtonLeftThumb, LeftThumbUp, LeftThumbRight, LeftThumbDown, LeftThumbLeft, ButtonDPadUp, ButtonDPadRight, ButtonDPadDown, ButtonDPadLeft, ButtonBack, RightTrigger, ButtonRightShoulder, ButtonRightThumb, RightThumbUp, RightThumbRight, RightThumbDown, RightThumbLeft, ButtonY, ButtonB, ButtonA, ButtonX, ButtonStart };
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
                // An exception from a handler is caught here, and any handlers after it in the
                // invocation list are not called.
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
            catch (Exception) { }
        }
        #endregion
    } //BindingController
}
