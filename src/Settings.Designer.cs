namespace Centra.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.14.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<ArrayOfString />")]
        public global::System.Collections.Generic.List<string> Exclusions {
            get {
                return ((global::System.Collections.Generic.List<string>)(this["Exclusions"]));
            }
            set {
                this["Exclusions"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SettingsSerializeAsAttribute(global::System.Configuration.SettingsSerializeAs.Xml)]
        [global::System.Configuration.DefaultSettingValueAttribute("<ArrayOfCenteredWindowInfo />")]
        public global::System.Collections.Generic.List<global::Centra.CenteredWindowInfo> RecentWindows {
            get {
                return ((global::System.Collections.Generic.List<global::Centra.CenteredWindowInfo>)(this["RecentWindows"]));
            }
            set {
                this["RecentWindows"] = value;
            }
        }
    }
}
