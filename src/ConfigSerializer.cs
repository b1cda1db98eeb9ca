/*
 * Converts presets and single controller binding arrays to and from XML text with XmlSerializer.
 * Every method returns null on any failure instead of throwing, so a null result is the only sign
 * that writing or reading failed.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace gamepad_map
{
    public class ConfigSerializer
    {
        public static string SerializePreset(StorageItem item)
        {
            try
            {
                using (var sw = new StringWriter())
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(StorageItem));
                    serializer.Serialize(sw, item);

                    return sw.ToString();
                }
            }
            catch (Exception)
            {

            }

            return null;
        }

        /// <summary>
        /// Null text, malformed XML, or XML whose root is not a StorageItem all produce null.
        /// </summary>
        public static StorageItem DeserializePreset(string text)
        {
            try
            {
                using (var sr = new System.IO.StringReader(text))
                {
                    var s = new XmlSerializer(typeof(StorageItem));
                    return s.Deserialize(sr) as StorageItem;
                }
            }
            catch (Exception)
            {

            }

            return null;
        }

        /// <summary>
        /// Writes the array under XmlSerializer's default root for ConfigItem[].
        /// DeserializeController expects that same root, so it cannot read text produced by
        /// SerializePreset.
        /// </summary>
        public static string SerializeController(ConfigItem[] config)
        {
            try
            {
                using (var sw = new StringWriter())
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ConfigItem[]));
                    serializer.Serialize(sw, config);

                    return sw.ToString();
                }
            }
            catch (Exception)
            {

            }

            return null;
        }

        public static ConfigItem[] DeserializeController(string text)
        {
            try
            {
                using (var sr = new System.IO.StringReader(text))
                {
                    var s = new XmlSerializer(typeof(ConfigItem[]));
                    return s.Deserialize(sr) as ConfigItem[];
                }
            }
            catch (Exception)
            {

            }

            return null;
        }
    }
}
