/*
 * Two enums of the company registration procedure whose Description attributes carry the Hungarian
 * display labels, readable through the System.ComponentModel DescriptionAttribute. CegeljarasType
 * lists kinds of filing, and CegformaType lists legal forms of a company with fixed numeric codes.
 */
using System.ComponentModel;

namespace Dalbetec.eSzigno.Client.Cegeljaras
{
    /// <summary>
    /// Kinds of filing. The members take implicit values starting at 0 in declaration order, so
    /// reordering them changes any stored numeric value. Four of the Description texts are exactly
    /// the strings in CegeljarasView's ReceiverTypes array, which that view compares against the
    /// dossier title.
    /// </summary>
    public enum CegeljarasType
    {
        [Description("Bejegyzési kérelem")]
        BEJEGYZESI_KERELEM,
        [Description("Ismételt bejegyzési kérelem")]
        ISMETELT_BEJEGYZESI_KERELEM,
        [Description("Változás bejegyzési kérelem")]
        VALTOZAS_BEJEGYZESI_KERELEM,
        [Description("Névfoglalási kérelem")]
        NEVFOGLALASI_KERELEM,
        [Description("Egyéb beadvány")]
        EGYEB_BEADVANY,
        [Description("Hiánypótlás")]
        HIANYPOTLAS
    }

    /// <summary>
    /// Legal forms of a company, each with an explicit code. The codes are not contiguous because 5
    /// is absent, so code that converts an int to this enum must not assume every value in 1..23 is
    /// defined.
    /// </summary>
    public enum CegformaType
    {
        [Description("Vállalat")]
        VALLALAT = 1,

        [Description("Szövetkezet")]
        SZOVETKEZET = 2,

        [Description("Közkereseti társaság")]
        KOZKERESETI_TARSASAG = 3,

        [Description("Gazdasági munkaközösség")]
        GAZDASAGI_MUNKAKOZOSSEG = 4,

        [Description("Betéti társaság")]
        BETETI_TARSASAG = 6,

        [Description("Egyesülés")]
        EGYESULES = 7,

        [Description("Közös vállalat")]
        KOZOS_VALLALAT = 8,

        [Description("Korlátolt felelősségű társaság")]
        KORLATOLT_FELELOSSEGU_TARSASAG = 9,

        [Description("Részvénytársaság")]
        RESZVENYTARSASAG = 10,

        [Description("Egyéni cég")]
        EGYENI_CEG = 11,

        [Description("Külföldiek magyarországi közvetlen kereskedelmi képviselete")]
        KULFOLDIEK_MAGYARORSZAGI_KOZVETLEN_KERESKEDELMI_KEPVISELETE = 12,

        [Description("Oktatói munkaközösség")]
        OKTATOI_MUNKAKOZOSSEG = 13,

        [Description("Közhasznú társaság")]
        KOZHASZNU_TARSASAG = 14,

        [Description("Erdőbirtokossági társulat")]
        ERDOBIRTOKOSSAGI_TARSULAT = 15,

        [Description("Vízgazdálkodási társulat")]
        VIZGAZDALKODASI_TARSULAT = 16,

        /// <summary>
        /// One member covers two forms, and its label joins them with a slash.
        /// </summary>
        [Description("Külföldi vállalkozás magyarországi fióktelepe / Sportfióktelep")]
        KULFOLDI_VALLALKOZAS_MAGYARORSZAGI_FIOKTELEPE = 17,

        [Description("Végrehajtói iroda")]
        VEGREHAJTOI_IRODA = 18,

        [Description("Európai gazdasági egyesülés")]
        EUROPAI_GAZDASAGI_EGYESULES = 19,

        [Description("Európai részvénytársaság")]
        EUROPAI_RESZVENYTARSASAG = 20,

        [Description("Közjegyzői iroda")]
        KOZJEGYZOI_IRODA = 21,

        [Description("Külföldi székhelyű európai gazdasági egyesülés magyarországi telephelye")]
        KULFOLDI_SZEKHELYU_EUROPAI_GAZDASAGI_EGYESULES_MAGYARORSZAGI_TELEPHELYE = 22,

        [Description("Európai szövetkezet")]
        EUROPAI_SZOVETKEZET = 23
    }
}
