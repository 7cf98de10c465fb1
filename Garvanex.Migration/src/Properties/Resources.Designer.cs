namespace Garvanex.Migration.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Garvanex.Migration.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string MigrationAction_Add {
            get {
                return ResourceManager.GetString("MigrationAction_Add", resourceCulture);
            }
        }
        
        public static string MigrationAction_Merge {
            get {
                return ResourceManager.GetString("MigrationAction_Merge", resourceCulture);
            }
        }
        
        public static string MigrationAction_Unknown {
            get {
                return ResourceManager.GetString("MigrationAction_Unknown", resourceCulture);
            }
        }
        
        public static string MigrationObjectChannel_SourceExists {
            get {
                return ResourceManager.GetString("MigrationObjectChannel_SourceExists", resourceCulture);
            }
        }
        
        public static string MigrationObjectDevice_AllChannelsDuplicates {
            get {
                return ResourceManager.GetString("MigrationObjectDevice_AllChannelsDuplicates", resourceCulture);
            }
        }
        
        public static string MigrationObjectDevice_SourceDeviceDisplayTitleFormat {
            get {
                return ResourceManager.GetString("MigrationObjectDevice_SourceDeviceDisplayTitleFormat", resourceCulture);
            }
        }
        
        public static string MigrationObjectDevice_Unknown_model {
            get {
                return ResourceManager.GetString("MigrationObjectDevice_Unknown_model", resourceCulture);
            }
        }
        
        public static string MigrationObjectServer_NoMergeTarget {
            get {
                return ResourceManager.GetString("MigrationObjectServer_NoMergeTarget", resourceCulture);
            }
        }
        
        public static string MigrationViewModel_GetMessage_Format {
            get {
                return ResourceManager.GetString("MigrationViewModel_GetMessage_Format", resourceCulture);
            }
        }
        
        public static string ResourceNamingStrategy_GetNextItem {
            get {
                return ResourceManager.GetString("ResourceNamingStrategy_GetNextItem", resourceCulture);
            }
        }
        
        public static string ResourceNamingStrategy_GetNextItemName_NoServer {
            get {
                return ResourceManager.GetString("ResourceNamingStrategy_GetNextItemName_NoServer", resourceCulture);
            }
        }
        
        public static string Tools_ImportConfgigurationFromXml_Error_Caption {
            get {
                return ResourceManager.GetString("Tools_ImportConfgigurationFromXml_Error_Caption", resourceCulture);
            }
        }
        
        public static string Tools_ImportConfgigurationFromXml_Error_Text {
            get {
                return ResourceManager.GetString("Tools_ImportConfgigurationFromXml_Error_Text", resourceCulture);
            }
        }
        
        public static string Tools_ImportConfgigurationFromXml_NoData {
            get {
                return ResourceManager.GetString("Tools_ImportConfgigurationFromXml_NoData", resourceCulture);
            }
        }
    }
}
