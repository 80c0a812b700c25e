namespace Autodesk.Factory.Utils.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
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
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Factory.Utils.Properties.Resources", typeof(Resources).Assembly);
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
        
        public static string ReCap_Not_Found_Message {
            get {
                return ResourceManager.GetString("ReCap_Not_Found_Message", resourceCulture);
            }
        }
        
        public static string ReCap_RealView_failed_caption {
            get {
                return ResourceManager.GetString("ReCap_RealView_failed_caption", resourceCulture);
            }
        }
        
        public static string Units_Degree_Short {
            get {
                return ResourceManager.GetString("Units_Degree_Short", resourceCulture);
            }
        }
        
        public static string Units_Inches_Short {
            get {
                return ResourceManager.GetString("Units_Inches_Short", resourceCulture);
            }
        }
        
        public static string Units_Millimeters_Short {
            get {
                return ResourceManager.GetString("Units_Millimeters_Short", resourceCulture);
            }
        }
    }
}
