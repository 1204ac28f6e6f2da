namespace Dalbetec.eSzigno.Client.Shared.Properties {
    /// <summary>
    ///   A lokalizált karakterláncok stb. kikereséséhez használt erősen típusos erőforrásosztály.
    /// </summary>
    // Az osztályt a ResGen vagy a Visual Studio hozta létre.
    // A tagok hozzáadásához vagy eltávolításához szerkessze a .ResX fájlt, majd futtassa újból a ResGen
    // a Visual Studio-ba integrálva, igény esetén.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Visszaadja a gyorsítótárban tárolt ResourceManager példányt, amely jelen esetben ezt az osztályt használta.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalbetec.eSzigno.Client.Shared.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Felülbírálja a jelenlegi szál CurrentUICulture tulajdonságát ezzel az
        ///   erősen típusos erőforrásosztállyal végzett összes erőforrás-kikeresési művelethez.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   (Ikon) hasonló .
        /// </summary>
        public static System.Drawing.Icon apply_1 {
            get {
                object obj = ResourceManager.GetObject("apply_1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap ArrowDown {
            get {
                object obj = ResourceManager.GetObject("ArrowDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap certAdd {
            get {
                object obj = ResourceManager.GetObject("certAdd", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   A(z) certificate nevű lokalizált erőforrás keresése.
        /// </summary>
        public static System.Drawing.Bitmap certificate {
            get {
                object obj = ResourceManager.GetObject("certificate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Icon) hasonló .
        /// </summary>
        public static System.Drawing.Icon chkinvalid {
            get {
                object obj = ResourceManager.GetObject("chkinvalid", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   (Icon) hasonló .
        /// </summary>
        public static System.Drawing.Icon delete_1 {
            get {
                object obj = ResourceManager.GetObject("delete_1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Ellenjegyzes {
            get {
                object obj = ResourceManager.GetObject("Ellenjegyzes", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Ellenjegyzes_F {
            get {
                object obj = ResourceManager.GetObject("Ellenjegyzes_F", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Ellenjegyzes_k {
            get {
                object obj = ResourceManager.GetObject("Ellenjegyzes_k", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Icon) hasonló .
        /// </summary>
        public static System.Drawing.Icon error {
            get {
                object obj = ResourceManager.GetObject("error", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap error1 {
            get {
                object obj = ResourceManager.GetObject("error1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap eszigno_logo {
            get {
                object obj = ResourceManager.GetObject("eszigno_logo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Ikon) hasonló .
        /// </summary>
        public static System.Drawing.Icon eszigno3 {
            get {
                object obj = ResourceManager.GetObject("eszigno3", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        public static System.Drawing.Bitmap Folder_Checked {
            get {
                object obj = ResourceManager.GetObject("Folder_Checked", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Folder_Checked_F {
            get {
                object obj = ResourceManager.GetObject("Folder_Checked_F", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Folder_Checked_k {
            get {
                object obj = ResourceManager.GetObject("Folder_Checked_k", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Folder_F {
            get {
                object obj = ResourceManager.GetObject("Folder_F", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Folder_k {
            get {
                object obj = ResourceManager.GetObject("Folder_k", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Folder1 {
            get {
                object obj = ResourceManager.GetObject("Folder1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Info {
            get {
                object obj = ResourceManager.GetObject("Info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Minus {
            get {
                object obj = ResourceManager.GetObject("Minus", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Multi {
            get {
                object obj = ResourceManager.GetObject("Multi", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Multi_f {
            get {
                object obj = ResourceManager.GetObject("Multi_f", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Multi_k {
            get {
                object obj = ResourceManager.GetObject("Multi_k", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap pecset {
            get {
                object obj = ResourceManager.GetObject("pecset", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   A(z) pecset_F nevű lokalizált erőforrás keresése.
        /// </summary>
        public static System.Drawing.Bitmap pecset_F {
            get {
                object obj = ResourceManager.GetObject("pecset_F", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap pecset_K {
            get {
                object obj = ResourceManager.GetObject("pecset_K", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Phone {
            get {
                object obj = ResourceManager.GetObject("Phone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Phone_F {
            get {
                object obj = ResourceManager.GetObject("Phone_F", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Phone_K {
            get {
                object obj = ResourceManager.GetObject("Phone_K", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Plus {
            get {
                object obj = ResourceManager.GetObject("Plus", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap re {
            get {
                object obj = ResourceManager.GetObject("re", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Save {
            get {
                object obj = ResourceManager.GetObject("Save", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap Send {
            get {
                object obj = ResourceManager.GetObject("Send", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   A(z) SignedPaper nevű lokalizált erőforrás keresése.
        /// </summary>
        public static System.Drawing.Bitmap SignedPaper {
            get {
                object obj = ResourceManager.GetObject("SignedPaper", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap tb11 {
            get {
                object obj = ResourceManager.GetObject("tb11", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap tb16 {
            get {
                object obj = ResourceManager.GetObject("tb16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap trash {
            get {
                object obj = ResourceManager.GetObject("trash", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Icon) hasonló .
        /// </summary>
        public static System.Drawing.Icon valid {
            get {
                object obj = ResourceManager.GetObject("valid", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   (Icon) hasonló .
        /// </summary>
        public static System.Drawing.Icon wait_1 {
            get {
                object obj = ResourceManager.GetObject("wait_1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   (Icon) hasonló .
        /// </summary>
        public static System.Drawing.Icon warning {
            get {
                object obj = ResourceManager.GetObject("warning", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap warning1 {
            get {
                object obj = ResourceManager.GetObject("warning1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   (Bitmap) hasonló .
        /// </summary>
        public static System.Drawing.Bitmap view {
            get {
                object obj = ResourceManager.GetObject("view", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
