namespace Dalbetec.eArchivum.Winforms.Properties {
    /// <summary>
    ///   A lokalizált karakterláncok kereséséhez egy erősen kötött erőforrás osztály.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   Visszaadja a gyorsítótárban tárolt ResourceManager példányt ehhez az osztályhoz.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalbetec.eArchivum.Winforms.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Erősen kötött erőforrásosztály segítségével érhető el az aktuális
        ///   szálhoz tartozó CurrentUICulture tulajdonság felülírása az összes
        ///   erőforrás keresése esetén.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static global::System.Drawing.Bitmap Ack16x16 {
            get {
                object obj = ResourceManager.GetObject("Ack16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Ack16x161 {
            get {
                object obj = ResourceManager.GetObject("Ack16x161", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap add_csomag16x16 {
            get {
                object obj = ResourceManager.GetObject("add_csomag16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap add_dir {
            get {
                object obj = ResourceManager.GetObject("add_dir", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap add16x16 {
            get {
                object obj = ResourceManager.GetObject("add16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Icon Archived_ol16x16 {
            get {
                object obj = ResourceManager.GetObject("Archived_ol16x16", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon Archived_ol32x32 {
            get {
                object obj = ResourceManager.GetObject("Archived_ol32x32", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap countersig_a16x16 {
            get {
                object obj = ResourceManager.GetObject("countersig_a16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap countersig_c16x16 {
            get {
                object obj = ResourceManager.GetObject("countersig_c16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap countersig_epes16x16 {
            get {
                object obj = ResourceManager.GetObject("countersig_epes16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap countersig_t16x16 {
            get {
                object obj = ResourceManager.GetObject("countersig_t16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap countersig_x_l16x16 {
            get {
                object obj = ResourceManager.GetObject("countersig_x_l16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Delete16x16 {
            get {
                object obj = ResourceManager.GetObject("Delete16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Delete16x161 {
            get {
                object obj = ResourceManager.GetObject("Delete16x161", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap dossieropen16x16 {
            get {
                object obj = ResourceManager.GetObject("dossieropen16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Icon Error_ol16x16 {
            get {
                object obj = ResourceManager.GetObject("Error_ol16x16", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon Error_ol32x32 {
            get {
                object obj = ResourceManager.GetObject("Error_ol32x32", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon MainIcon {
            get {
                object obj = ResourceManager.GetObject("MainIcon", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon OK_ol16x16 {
            get {
                object obj = ResourceManager.GetObject("OK_ol16x16", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon OK_ol32x32 {
            get {
                object obj = ResourceManager.GetObject("OK_ol32x32", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Refresh16x16 {
            get {
                object obj = ResourceManager.GetObject("Refresh16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap sig_a16x16 {
            get {
                object obj = ResourceManager.GetObject("sig_a16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap sig_c16x16 {
            get {
                object obj = ResourceManager.GetObject("sig_c16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap sig_epes16x16 {
            get {
                object obj = ResourceManager.GetObject("sig_epes16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap sig_t16x16 {
            get {
                object obj = ResourceManager.GetObject("sig_t16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap sig_x_l16x16 {
            get {
                object obj = ResourceManager.GetObject("sig_x_l16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap timestamp16x16 {
            get {
                object obj = ResourceManager.GetObject("timestamp16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap Up {
            get {
                object obj = ResourceManager.GetObject("Up", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Icon Up_ol16x16 {
            get {
                object obj = ResourceManager.GetObject("Up_ol16x16", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon Up_ol32x32 {
            get {
                object obj = ResourceManager.GetObject("Up_ol32x32", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon Warning_ol16x16 {
            get {
                object obj = ResourceManager.GetObject("Warning_ol16x16", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Icon Warning_ol32x32 {
            get {
                object obj = ResourceManager.GetObject("Warning_ol32x32", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap warning16x16 {
            get {
                object obj = ResourceManager.GetObject("warning16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static string XSL_S_XADES_A {
            get {
                return ResourceManager.GetString("XSL_S_XADES_A", resourceCulture);
            }
        }

        internal static string XSL_S_XADES_A_EPES {
            get {
                return ResourceManager.GetString("XSL_S_XADES_A_EPES", resourceCulture);
            }
        }

        internal static string XSL_S_XADES_BES {
            get {
                return ResourceManager.GetString("XSL_S_XADES_BES", resourceCulture);
            }
        }

        internal static string XSL_S_XADES_C {
            get {
                return ResourceManager.GetString("XSL_S_XADES_C", resourceCulture);
            }
        }

        internal static string XSL_S_XADES_C_EPES {
            get {
                return ResourceManager.GetString("XSL_S_XADES_C_EPES", resourceCulture);
            }
        }

        internal static string XSL_S_XADES_EPES {
            get {
                return ResourceManager.GetString("XSL_S_XADES_EPES", resourceCulture);
            }
        }

        internal static string XSL_S_XADES_T {
            get {
                return ResourceManager.GetString("XSL_S_XADES_T", resourceCulture);
            }
        }

        internal static string XSL_S_XADES_T_EPES {
            get {
                return ResourceManager.GetString("XSL_S_XADES_T_EPES", resourceCulture);
            }
        }

        internal static string XSL_S_XADES_X {
            get {
                return ResourceManager.GetString("XSL_S_XADES_X", resourceCulture);
            }
        }

        internal static string XSL_S_XADES_X_EPES {
            get {
                return ResourceManager.GetString("XSL_S_XADES_X_EPES", resourceCulture);
            }
        }

        internal static string XSL_S_XADES_XL {
            get {
                return ResourceManager.GetString("XSL_S_XADES_XL", resourceCulture);
            }
        }

        internal static string XSL_S_XADES_XL_EPES {
            get {
                return ResourceManager.GetString("XSL_S_XADES_XL_EPES", resourceCulture);
            }
        }

        internal static string XSL_TYPECOUNTERSIGNATURE {
            get {
                return ResourceManager.GetString("XSL_TYPECOUNTERSIGNATURE", resourceCulture);
            }
        }

        internal static string XSL_TYPEEACKNOWLEDGEMENT {
            get {
                return ResourceManager.GetString("XSL_TYPEEACKNOWLEDGEMENT", resourceCulture);
            }
        }

        internal static string XSL_TYPEEDOSSIER {
            get {
                return ResourceManager.GetString("XSL_TYPEEDOSSIER", resourceCulture);
            }
        }

        internal static string XSL_TYPESIGNATURE {
            get {
                return ResourceManager.GetString("XSL_TYPESIGNATURE", resourceCulture);
            }
        }

        internal static string XSL_TYPETIMESTAMP {
            get {
                return ResourceManager.GetString("XSL_TYPETIMESTAMP", resourceCulture);
            }
        }
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {

        public static Settings Default => defaultInstance;

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
    }
}
