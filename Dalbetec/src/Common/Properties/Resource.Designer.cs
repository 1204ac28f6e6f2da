namespace Dalbetec.Common.Properties {
    /// <summary>
    ///   A lokalizált karakterláncok keresési, stb. feladatokat ellátó, erősen típusos erőforrásosztály.
    /// </summary>
    // Az StronglyTypedResourceBuilder osztály a ResGen vagy a Visual Studio eszközével az
    // ResX-fájl alapján automatikusan létrejön.
    // A tag hozzáadásához vagy eltávolításához szerkessze az .ResX fájlt, majd futtassa újra az ResGen
    // eszközt az /str beállítással, vagy hozzon létre újra a Visual Studio projektben.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Visszaadja az osztály által használt gyorsítótárazott ResourceManager példányt.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalbetec.Common.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Minden erőforráskeresési feladatot elvégző erősen típusos erőforrásosztály felülírása
        ///   az aktuális szál CurrentUICulture tulajdonságával.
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
        
        /// <summary>
        ///   Olyan lokalizált erőforrás keresése, amely hasonló kép.
        /// </summary>
        internal static System.Drawing.Bitmap Default_File16x16 {
            get {
                object obj = ResourceManager.GetObject("Default_File16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Olyan lokalizált erőforrás keresése, amely hasonló kép.
        /// </summary>
        internal static System.Drawing.Bitmap Default_File32x32 {
            get {
                object obj = ResourceManager.GetObject("Default_File32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
