namespace gamepad_map.Properties {
    
    
    /// <summary>
    ///   The user-scoped settings, kept in the user's user.config by ApplicationSettingsBase.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ProductKey {
            get {
                return ((string)(this["ProductKey"]));
            }
            set {
                this["ProductKey"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SkipVersion {
            get {
                return ((string)(this["SkipVersion"]));
            }
            set {
                this["SkipVersion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Topmost {
            get {
                return ((bool)(this["Topmost"]));
            }
            set {
                this["Topmost"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Enabled {
            get {
                return ((bool)(this["Enabled"]));
            }
            set {
                this["Enabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AttemptSettingsUpgrade {
            get {
                return ((bool)(this["AttemptSettingsUpgrade"]));
            }
            set {
                this["AttemptSettingsUpgrade"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SelectedPresetIndex {
            get {
                return ((int)(this["SelectedPresetIndex"]));
            }
            set {
                this["SelectedPresetIndex"] = value;
            }
        }
        
        /// <summary>
        ///   No default: until the first run stamps it, the value is DateTime.MinValue, which counts
        ///   as long expired.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.DateTime FirstRunAfterInstall {
            get {
                return ((global::System.DateTime)(this["FirstRunAfterInstall"]));
            }
            set {
                this["FirstRunAfterInstall"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection StoredPresets {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["StoredPresets"]));
            }
            set {
                this["StoredPresets"] = value;
            }
        }
    }
}
