namespace Zalvazo.Branding.Mainstream.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Zalvazo.Branding.Mainstream.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Bitmap DefaultCommandIcon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("DefaultCommandIcon", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Exclamation {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Exclamation", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Fallback {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Fallback", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap MagnifyingGlass {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MagnifyingGlass", resourceCulture)));
            }
        }
        
        internal static System.Drawing.Bitmap Mouse {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Mouse", resourceCulture)));
            }
        }
    }
}
