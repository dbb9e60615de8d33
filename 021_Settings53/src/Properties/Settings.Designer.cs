namespace Settings53.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool GenerateMaterialSelections {
            get {
                return ((bool)(this["GenerateMaterialSelections"]));
            }
            set {
                this["GenerateMaterialSelections"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SaveParameterListInSWFile {
            get {
                return ((bool)(this["SaveParameterListInSWFile"]));
            }
            set {
                this["SaveParameterListInSWFile"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowSaveOptionsDialog {
            get {
                return ((bool)(this["ShowSaveOptionsDialog"]));
            }
            set {
                this["ShowSaveOptionsDialog"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SaveSWFile {
            get {
                return ((bool)(this["SaveSWFile"]));
            }
            set {
                this["SaveSWFile"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool EmbedPathInSWFile {
            get {
                return ((bool)(this["EmbedPathInSWFile"]));
            }
            set {
                this["EmbedPathInSWFile"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool EmbedSWFileInMph {
            get {
                return ((bool)(this["EmbedSWFileInMph"]));
            }
            set {
                this["EmbedSWFileInMph"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SelectServerAtStartup {
            get {
                return ((bool)(this["SelectServerAtStartup"]));
            }
            set {
                this["SelectServerAtStartup"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TransferSelectionsToRENNETOR {
            get {
                return ((bool)(this["TransferSelectionsToRENNETOR"]));
            }
            set {
                this["TransferSelectionsToRENNETOR"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SaveSelectionListInSWFile {
            get {
                return ((bool)(this["SaveSelectionListInSWFile"]));
            }
            set {
                this["SaveSelectionListInSWFile"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastLoadedVersion {
            get {
                return ((string)(this["LastLoadedVersion"]));
            }
            set {
                this["LastLoadedVersion"] = value;
            }
        }
    }
}
