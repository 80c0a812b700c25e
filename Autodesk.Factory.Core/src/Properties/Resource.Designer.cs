namespace Autodesk.Factory.Core.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Factory.Core.Properties.Resource", typeof(Resource).Assembly);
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
        
        public static string Annotation_AssetTag_Tag {
            get {
                return ResourceManager.GetString("Annotation_AssetTag_Tag", resourceCulture);
            }
        }
        
        public static string Annotation_Descriptor_Tag {
            get {
                return ResourceManager.GetString("Annotation_Descriptor_Tag", resourceCulture);
            }
        }
        
        public static string Annotation_Extended_AssetTag {
            get {
                return ResourceManager.GetString("Annotation_Extended_AssetTag", resourceCulture);
            }
        }
        
        public static string Annotation_Extended_Descriptor {
            get {
                return ResourceManager.GetString("Annotation_Extended_Descriptor", resourceCulture);
            }
        }
        
        public static string IDS_ASSETBROWSER_PERSONAL_CLOUD_ASSET {
            get {
                return ResourceManager.GetString("IDS_ASSETBROWSER_PERSONAL_CLOUD_ASSET", resourceCulture);
            }
        }
        
        public static string IDS_ASSETBROWSER_SEARCH_RESULTS {
            get {
                return ResourceManager.GetString("IDS_ASSETBROWSER_SEARCH_RESULTS", resourceCulture);
            }
        }
        
        public static string IDS_ASSETBROWSER_SYSTEM_ASSET {
            get {
                return ResourceManager.GetString("IDS_ASSETBROWSER_SYSTEM_ASSET", resourceCulture);
            }
        }
        
        public static string IDS_ASSETBROWSER_USER_ASSET {
            get {
                return ResourceManager.GetString("IDS_ASSETBROWSER_USER_ASSET", resourceCulture);
            }
        }
        
        public static string IDS_DEFAULT_FOLDER_NAME {
            get {
                return ResourceManager.GetString("IDS_DEFAULT_FOLDER_NAME", resourceCulture);
            }
        }
        
        public static string IDS_FACTORY_CONTEXTMENU_RENAME {
            get {
                return ResourceManager.GetString("IDS_FACTORY_CONTEXTMENU_RENAME", resourceCulture);
            }
        }
        
        public static string IDS_FACTORY_CORE_ERROR_TITLE {
            get {
                return ResourceManager.GetString("IDS_FACTORY_CORE_ERROR_TITLE", resourceCulture);
            }
        }
        
        public static string TransferAsset_ProgressView_Downloading {
            get {
                return ResourceManager.GetString("TransferAsset_ProgressView_Downloading", resourceCulture);
            }
        }
            public static string ClearCloudLibrary_Failed {
            get {
                return ResourceManager.GetString("ClearCloudLibrary_Failed", resourceCulture);
            }
        }
        
        public static string IDS_ASSETBROWSER_CLOUD_ASSET {
            get {
                return ResourceManager.GetString("IDS_ASSETBROWSER_CLOUD_ASSET", resourceCulture);
            }
        }
        
        public static string PublishAsset_NoAssetLibrary {
            get {
                return ResourceManager.GetString("PublishAsset_NoAssetLibrary", resourceCulture);
            }
        }
        
        public static string PublishAsset_NotAllowed {
            get {
                return ResourceManager.GetString("PublishAsset_NotAllowed", resourceCulture);
            }
        }
        
        public static string PublishAsset_NotConnected {
            get {
                return ResourceManager.GetString("PublishAsset_NotConnected", resourceCulture);
            }
        }
        
        public static string TermsOfUse_Prompt {
            get {
                return ResourceManager.GetString("TermsOfUse_Prompt", resourceCulture);
            }
        }
        
        public static string TermsOfUse_Title {
            get {
                return ResourceManager.GetString("TermsOfUse_Title", resourceCulture);
            }
        }
        
        public static string TransferAsset_CloudDisabled {
            get {
                return ResourceManager.GetString("TransferAsset_CloudDisabled", resourceCulture);
            }
        }
        
        public static string TransferAsset_Copy {
            get {
                return ResourceManager.GetString("TransferAsset_Copy", resourceCulture);
            }
        }
        
        public static string TransferAsset_Move {
            get {
                return ResourceManager.GetString("TransferAsset_Move", resourceCulture);
            }
        }
        
        public static string TransferAsset_MoveToCloudNotSupported {
            get {
                return ResourceManager.GetString("TransferAsset_MoveToCloudNotSupported", resourceCulture);
            }
        }
            public static string AboutBox_Text {
            get {
                return ResourceManager.GetString("AboutBox_Text", resourceCulture);
            }
        }
        
        public static string AboutBox_Title {
            get {
                return ResourceManager.GetString("AboutBox_Title", resourceCulture);
            }
        }
    }
}
