namespace Dalbetec.eSzigno.Client.Cegtorvenyesseg
{
    /// <summary>
    /// Each member carries a Description attribute holding its Hungarian display label, which is
    /// read through System.ComponentModel reflection rather than from the member name. Members are
    /// implicitly numbered from zero in declaration order, so inserting or reordering members
    /// changes the integer value of every later one and breaks any value already stored or
    /// exchanged as a number. Renaming a member changes its string form, while editing a
    /// Description changes only the shown label.
    /// </summary>
    public enum CegtorvenyessegDocumentType
    {
        /// <summary>
        /// Űrlap
        /// </summary>
        [System.ComponentModel.Description("Űrlap")]
        URLAP,
        /// <summary>
        /// Kérelem
        /// </summary>
        [System.ComponentModel.Description("Kérelem")]
        KERELEM,
        /// <summary>
        /// Az illeték megfizetésének igazolása
        /// </summary>
        [System.ComponentModel.Description("Az illeték megfizetésének igazolása")]
        AZ_ILLETEK_MEGFIZETESENEK_IGAZOLASA,
        /// <summary>
        /// A jogi képviselő meghatalmazása, illetve képviseleti jogának igazolása
        /// </summary>
        [System.ComponentModel.Description("A jogi képviselő meghatalmazása, illetve képviseleti jogának igazolása")]
        A_JOGI_KEPVISELO_MEGHATALMAZASA_ILLETVE_KEPVISELETI_JOGANAK_IGAZOLASA,
        /// <summary>
        /// Hiánypótlás
        /// </summary>
        [System.ComponentModel.Description("Hiánypótlás")]
        HIANYPOTLAS,
        /// <summary>
        /// Fellebbezés
        /// </summary>
        [System.ComponentModel.Description("Fellebbezés")]
        FELLEBBEZES,
        /// <summary>
        /// Igazolási kérelem
        /// </summary>
        [System.ComponentModel.Description("Igazolási kérelem")]
        IGAZOLASI_KERELEM,
        /// <summary>
        /// Kijavítás iránti kérelem
        /// </summary>
        [System.ComponentModel.Description("Kijavítás iránti kérelem")]
        KIJAVITAS_IRANTI_KERELEM,
        /// <summary>
        /// Felülvizsgálati kérelem
        /// </summary>
        [System.ComponentModel.Description("Felülvizsgálati kérelem")]
        FELULVIZSGALATI_KERELEM,
        /// <summary>
        /// Kifogás
        /// </summary>
        [System.ComponentModel.Description("Kifogás")]
        KIFOGAS,
        /// <summary>
        /// Ellenkérelem
        /// </summary>
        [System.ComponentModel.Description("Ellenkérelem")]
        ELLENKERELEM,
        /// <summary>
        /// Jegyzőkönyv
        /// </summary>
        [System.ComponentModel.Description("Jegyzőkönyv")]
        JEGYZOKONYV,
        /// <summary>
        /// Egyéb irat
        /// </summary>
        [System.ComponentModel.Description("Egyéb irat")]
        EGYEBB_IRAT,
        /// <summary>
        /// Melléklet
        /// </summary>
        [System.ComponentModel.Description("Melléklet")]
        MELLEKLET
    }
}
