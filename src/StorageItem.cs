/*
 * Holds one named preset: a binding array for "Any", one array for each of four numbered
 * controllers, and the selected controller index. All of these are public fields, so XmlSerializer
 * can write and read the preset as a whole. FindByInputType looks up a binding in any one of these
 * arrays.
 */
using System;

namespace gamepad_map
{
    public class StorageItem
    {
        #region Construction

        public StorageItem()
        {

        }

        /// <summary>
        /// Stores the arrays by reference, without copying them or checking for null.
        /// </summary>
        public StorageItem(string name, ConfigItem[] configItemsAny, ConfigItem[] configItems0, ConfigItem[] configItems1, ConfigItem[] configItems2, ConfigItem[] configItems3, int selectedController)
        {
            try
            {
                Name = name;
                ConfigItemsAny = configItemsAny;
                ConfigItems0 = configItems0;
                ConfigItems1 = configItems1;
                ConfigItems2 = configItems2;
                ConfigItems3 = configItems3;
                SelectedController = selectedController;
            }
            catch (Exception)
            {

            }
        }

        #endregion

        #region Properties

        public string Name;

        public ConfigItem[] ConfigItemsAny;

        public ConfigItem[] ConfigItems0;

        public ConfigItem[] ConfigItems1;

        public ConfigItem[] ConfigItems2;

        public ConfigItem[] ConfigItems3;

        public int SelectedController;

        #endregion

        #region Methods

        /// <summary>
        /// Returns the first item whose InputType matches, so any later duplicate is never found.
        /// Returns null when nothing matches, when configItems is null, or when a null element
        /// comes before a match.
        /// </summary>
        public static ConfigItem FindByInputType(ConfigItem[] configItems, ConfigInputTypes inputType)
        {
            try
            {
                foreach (var configItem in configItems)
                {
                    if (configItem.InputType == inputType)
                    {
                        return configItem;
                    }
                }
            }
            catch (Exception)
            {

            }

            return null;
        }

        #endregion
    }
}
