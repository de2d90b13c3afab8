namespace Calvimex.Terminology.Client.MSOffice.Word2010.Plugin.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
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
                    resourceMan = new global::System.Resources.ResourceManager("Calvimex.Terminology.Client.MSOffice.Word2010.Plugin.Properties.Resources", typeof(Resources).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to The term check bookmarks could not be set..
        /// </summary>
        internal static string EXCEPTION_BOOKMARK {
            get {
                return ResourceManager.GetString("EXCEPTION_BOOKMARK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The character style "{0}" cannot be kept in a bookmark: its name holds characters a bookmark name does not allow..
        /// </summary>
        internal static string EXCEPTION_BOOKMARK_WRONGCHAR {
            get {
                return ResourceManager.GetString("EXCEPTION_BOOKMARK_WRONGCHAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The term check of the document failed..
        /// </summary>
        internal static string EXCEPTION_INDICATING {
            get {
                return ResourceManager.GetString("EXCEPTION_INDICATING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Term mining failed..
        /// </summary>
        internal static string TERMMINING_ERROR {
            get {
                return ResourceManager.GetString("TERMMINING_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Term mining finished: the new words are in the database..
        /// </summary>
        internal static string TERMMINING_SUCCESS {
            get {
                return ResourceManager.GetString("TERMMINING_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Live Check Off.
        /// </summary>
        internal static string btLiveCheckDisabled {
            get {
                return ResourceManager.GetString("btLiveCheckDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Live Check On.
        /// </summary>
        internal static string btLiveCheckEnabled {
            get {
                return ResourceManager.GetString("btLiveCheckEnabled", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Activate_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Activate_16x16", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap Help_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Help_16x16", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap RemoveLastFormating_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("RemoveLastFormating_16x16", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap Settings_32x32 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Settings_32x32", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap TermCheckLive_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TermCheckLive_16x16", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap TermCheck_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TermCheck_16x16", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap TermMine_16x16 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("TermMine_16x16", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap deactivate {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("deactivate", resourceCulture)));
            }
        }
        
        internal static global::System.Drawing.Bitmap ledRed_16x15 {
            get {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ledRed_16x15", resourceCulture)));
            }
        }
    }
}
