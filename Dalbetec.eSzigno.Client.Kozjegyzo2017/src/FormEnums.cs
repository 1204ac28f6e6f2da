/*
 * Defines three enumerations of Hungarian legal document and procedure types, each member carrying
 * a human-readable label in a DescriptionAttribute, which is why System.ComponentModel is
 * imported. The enums share no state and call nothing; each pairs an explicit integer, an ASCII
 * identifier and an accented display text. Within each enum the numbers start at 1 and rise by one
 * down the list, and the members follow the alphabetical order of their description texts. Code
 * that shows these values must read the attribute through reflection, because the enum itself only
 * knows its names and integers.
 */
using System.ComponentModel;
namespace Dalbetec.eSzigno.Client.Kozjegyzo2017
{
    /// <summary>
    /// Members are numbered 1 through 80 with no gaps and no member for 0, so
    /// default(KozjegyzoiOkiratForm) or an uninitialised field holds 0, which Enum.IsDefined
    /// reports as undefined and ToString renders as "0" rather than any label.
    /// </summary>
    public enum KozjegyzoiOkiratForm
    {
        /// <summary>
        /// The text in Description is not what Enum.ToString or Enum.Parse use; those work on the
        /// identifier, so ToString here gives "ADASVETELI_SZERZODES_OPCIO", and parsing the
        /// accented label throws unless a lookup over the attributes is done instead.
        /// </summary>
        [Description("Adásvételi szerződés, opció")]              ADASVETELI_SZERZODES_OPCIO = 1,
        [Description("Ajándékozási szerződés")]                   AJANDEKOZASI_SZERZODES = 2,
        /// <summary>
        /// When the label is long, the attribute and the member share one line with no padding; the
        /// layout has no effect on the value, which stays 3.
        /// </summary>
        [Description("Bankgarancia lejárat nélküli biztosítéki szerződéssel")]BANKGARANCIA_LEJARAT_NELKULI_BIZTOSITEKI_SZERZODESSEL = 3,
        [Description("Bankgarancia szerződés")]                   BANKGARANCIA_SZERZODES = 4,
        [Description("Bérleti szerződés")]                        BERLETI_SZERZODES = 5,
        [Description("Bizalmi őrzés")]                            BIZALMI_ORZES = 6,
        [Description("Csereszerződés")]                           CSERESZERZODES = 7,
        [Description("Egyéb egy és/vagy kétoldalú jogügyletek")]  EGYEBB_EGY_ES_VAGY_KETOLDALU_JOGUGYLETEK = 8,
        /// <summary>
        /// The entries from 8 to 12 differ only by a few words in their labels, so the description
        /// and the explicit number are the only reliable ways to tell them apart in a list or a
        /// stored value.
        /// </summary>
        [Description("Egyéb teljesítési határidő nélküli egy és vagy kétoldalú jogügyletek")]EGYEBB_TELJESITESI_HATARIDO_NELKULI_EGY_ES_VAGY_KETOLDALU_JOGUGYLETEK = 9,
        [Description("Egyéb teljesítési határidő nélküli jogügyletek")]EGYEBB_TELJESITESI_HATARIDO_NELKULI_JOGUGYLETEK = 10,
        [Description("Egyéb teljesítési határidőhöz kötött egy és vagy kétoldalú jogügyletek")]EGYEBB_TELJESITESI_HATARIDOHOZ_KOTOTT_EGY_ES_VAGY_KETOLDALU_JOGUGYLETEK = 11,
        [Description("Egyéb teljesítési határidőhöz kötött jogügyletek")]EGYEBB_TELJESITESI_HATARIDOHOZ_KOTOTT_JOGUGYLETEK = 12,
        /// <summary>
        /// The abbreviations in this label are carried into the identifier as written; the
        /// identifier and the label are independent strings, so editing one never updates the
        /// other.
        /// </summary>
        [Description("Egyoldalú köt.nyil. és tart.nyil. lejárat nélküli biztosítéki szerződéssel")]EGYOLDALU_KOT_NYIL_ES_TART_NYIL_LEJARAT_NELKULI_BIZTOSITEKI_SZERZODESSEL = 13,
        [Description("Egyoldalú kötelezettség vállaló nyilatkozat és tartozáselismerő nyilatkozat")]EGYOLDALU_KOTELEZETTSEG_VALLALO_NYILATKOZAT_ES_TARTOZASELISMERO_NYILATKOZAT = 14,
        /// <summary>
        /// Accented initials such as É and Ö sort after their plain letters in this list, placing
        /// "Életjáradéki" after "Egyoldalú" and entries 62 to 64 after "Opciós", which keeps the
        /// numbering in Hungarian alphabetical order.
        /// </summary>
        [Description("Életjáradéki szerződés")]                   ELETJARADEKI_SZERZODES = 15,
        [Description("Életjáradéki vagy tartási szerződés")]      ELETJARADEKI_VAGY_TARTASI_SZERZODES = 16,
        [Description("Élettársi közös vagyon megszüntetése, megosztása")]ELETTARSI_KOZOS_VAGYON_MEGSZUNTETESE_MEGOSZTASA = 17,
        [Description("Élettársi vagyonjogi szerződés")]           ELETTARSI_VAGYONJOGI_SZERZODES = 18,
        [Description("Élettársi viszonyra vonatkozó nyilatkozat")]ELETTARSI_VISZONYRA_VONATKOZO_NYILATKOZAT = 19,
        [Description("Engedményezés")]                            ENGEDMENYEZES = 20,
        [Description("Építőközösségi szerződés")]                 EPITOKOZOSSEGI_SZERZODES = 21,
        [Description("Felmondó nyilatkozat")]                     FELMONDO_NYILATKOZAT = 22,
        [Description("Halál esetére szóló ajándékozás")]          HALAL_ESETERE_SZOLO_AJANDEKOZAS = 23,
        [Description("Haszonbérleti szerződés")]                  HASZONBERLETI_SZERZODES = 24,
        [Description("Haszonélvezet, szolgalom alapítása")]       HASZONELVEZET_SZOLGALOM_ALAPITASA = 25,
        [Description("Haszonkölcsön szerződés")]                  HASZONKOLCSON_SZERZODES = 26,
        [Description("Határozatlan idejű bérleti szerződés")]     HATAROZATLAN_IDEJU_BERLETI_SZERZODES = 27,
        [Description("Határozatlan idejű használati szerződés")]  HATAROZATLAN_IDEJU_HASZNALATI_SZERZODES = 28,
        [Description("Határozatlan idejű haszonbérleti szerződés")]HATAROZATLAN_IDEJU_HASZONBERLETI_SZERZODES = 29,
        [Description("Határozott idejű bérleti szerződés")]        HATAROZOTT_IDEJU_BERLETI_SZERZODES = 30,
        [Description("Határozott idejű használati szerződés")]     HATAROZOTT_IDEJU_HASZNALATI_SZERZODES = 31,
        [Description("Határozott idejű haszonbérleti szerződés")] HATAROZOTT_IDEJU_HASZONBERLETI_SZERZODES = 32,
        [Description("Házassági közös vagyon megosztása")]        HAZASSAGI_KOZOS_VAGYON_MEGOSZTASA = 33,
        /// <summary>
        /// Entries 40 and 41 have nearly identical labels and identifiers; the trailing
        /// "_MODOSITASAI" and the words "és módosítás" are the only difference, so a lookup by
        /// label must match the whole string exactly.
        /// </summary>
        [Description("Házassági szándékról szóló nyilatkozat")]   HAZASSAGI_SZANDEKROL_SZOLO_NYILATKOZAT = 34,
        [Description("Házassági vagyonjogi megállapodás")]        HAZASSAGI_VAGYONJOGI_MEGALLAPODAS = 35,
        /// <summary>
        /// The label here begins "Hitel-, vagy", which still sorts after entries 38 to 41 because
        /// the comparison reaches the differing character after the shared prefix.
        /// </summary>
        [Description("Házassági vagyonjogi megállapodás, szerződés")]HAZASSAGI_VAGYONJOGI_MEGALLAPODAS_SZERZODES = 36,
        [Description("Házassági vagyonközösség megszüntetése, megosztása")]HAZASSAGI_VAGYONKOZOSSEG_MEGSZUNTETESE_MEGOSZTASA = 37,
        [Description("Hitel-, kölcsönszerződés és egyedi biztosítéki szerződései, módosításai")]HITEL_KOLCSONSZERZODES_ES_EGYEDI_BIZTOSITEKI_SZERZODESEI_MODOSITASAI = 38,
        [Description("Hitel-, kölcsönszerződés és határidőhöz kötött biztosítéki szerződései")]HITEL_KOLCSONSZERZODES_ES_HATARIDOHOZ_KOTOTT_BIZTOSITEKI_SZERZODESEI = 39,
        [Description("Hitel-, kölcsönszerződés és lejárat nélküli biztosítéki szerződés, és módosítás")]HITEL_KOLCSONSZERZODES_ES_LEJARAT_NELKULI_BIZTOSITEKI_SZERZODESEI_MODOSITASAI = 40,
        [Description("Hitel-, kölcsönszerződés és lejárat nélküli biztosítéki szerződései")]HITEL_KOLCSONSZERZODES_ES_LEJARAT_NELKULI_BIZTOSITEKI_SZERZODESEI = 41,
        [Description("Hitel-, vagy kölcsönszerződés és annak biztosítéki szerződései, ezek módosítása")]HITEL_KOLCSONSZERZODES_ES_ANNAK_BIZTOSITEKI_SZERZODESEI_EZEK_MODOSITASAI = 42,
        [Description("Járulékos biztosítéki szerződés")]          JARULEKOS_BIZTOSITEKI_SZERZODES = 43,
        /// <summary>
        /// This description ends with a space after the closing parenthesis, so an exact string
        /// comparison against the label has to include that trailing space to find member 44.
        /// </summary>
        [Description("Jogi személy alapítása, módosítása (kivéve GT.)(alapítvány, se) ")]JOGI_SZEMELY_ALAPITASA_MODOSITASA = 44,
        [Description("Jogi személyiség nélküli gazdasági társaság alapítása, módosítása (Bt., Kkt.)")]JOGI_SZEMELYISEG_NELKULI_GAZDASAGI_TARSASAG_ALAPITASA_MODOSITASA = 45,
        [Description("Jogi személyiséggel rendelkező társaság alapítása, módosítása (Kft.)")]JOGI_SZEMELYISEGGEL_RENDELKEZO_TARSASAG_ALAPITASA_MODOSITASA = 46,
        [Description("Keretbiztosítéki vagy önálló zálogszerződés")]KERETBIZTOSITEKI_VAGY_ONALLO_ZALOGSZERZODES = 47,
        [Description("Kezességvállalás és ennek módosítása")]      KEZESSEGVALLALAS_ES_ENNEK_MODOSITASA = 48,
        [Description("Kezességvállalás lejárat nélküli biztosítéki szerződéssel")]KEZESSEGVALLALAS_LEJARAT_NELKULI_BIZTOSITEKI_SZERZODESSEL = 49,
        [Description("Közös tulajdon megszüntetése")]              KOZOS_TULAJDON_MEGSZUNTETESE = 50,
        [Description("Külföldi letelepedésével kapcsolatos nyilatkozat")]KULFOLDI_LETELEPEDESEVEL_KAPCSOLATOS_NYILATKOZAT = 51,
        [Description("Lakáshasználati szerződés")]                 LAKASHASZNALATI_SZERZODES = 52,
        [Description("Lízing szerződés")]                          LIZING_SZERZODES = 53,
        [Description("Lízingszerződés lejárat nélküli biztosítéki szerződéssel")]LIZINGSZERZODES_LEJARAT_NELKULI_BIZTOSITEKI_SZERZODESSEL = 54,
        [Description("Megbízási szerződés")]                       MEGBIZASI_SZERZODES = 55,
        [Description("Meghatalmazás")]                             MEGHATALMAZAS = 56,
        [Description("Meghívólevél")]                              MEGHIVOLEVEL = 57,
        [Description("Nyilatkozat egyéb")]                         NYILATKOZAT_EGYEB = 58,
        [Description("Nyilatkozat mesterséges megtermékenyítéshez")]NYILATKOZAT_MESTERSEGES_MEGTERMEKENYITESHEZ = 59,
        [Description("Nyilatkozat szervátültetéshez")]             NYILATKOZAT_SZERVATULTETESHEZ = 60,
        [Description("Opciós szerződés")]                          OPCIOS_SZERZODES = 61,
        [Description("Óvadéki szerződés")]                         OVADEKI_SZERZODES = 62,
        [Description("Öröklési szerződés")]                        OROKLESI_SZERZODES = 63,
        [Description("Öröklésről való lemondásról szóló szerződés")]OROKLESROL_VALO_LEMONDASROL_SZOLO_SZERZODES = 64,
        [Description("Ráépítésről szóló szerződés")]               RAEPITESROL_SZOLO_SZERZODES = 65,
        [Description("Rendelkezés várt öröklésről")]               RENDELKEZES_VART_OROKLESROL = 66,
        [Description("Szerzői jogi mintaoltalom és iparjogvédelmi megállapodás")]SZERZOI_JOGI_MINTAOLTALOM_ES_IPARJOGVEDELMI_MEGALLAPODAS = 67,
        [Description("Társasági szerződés módosítása")]            TARSASAGI_SZERZODES_MODOSITASA = 68,
        [Description("Társasház alapító okirat")]                  TARSASHAZ_ALAPITO_OKIRAT = 69,
        [Description("Tartási szerződés")]                         TARTASI_SZERZODES = 70,
        [Description("Tartozásátvállalás")]                        TARTOZASATVALLALAS = 71,
        [Description("Tartozásátvállalás lejárat nélküli biztosítéki szerződéssel")]TARTOZASATVALLALAS_LEJARAT_NELKULI_BIZTOSITEKI_SZERZODESSEL = 72,
        [Description("Tartozási szerződés")]                       TARTOZASI_SZERZODES = 73,
        [Description("Teljes hatályú apai elismerő nyilatkozat")]  TELJES_HATALYU_APAI_ELISMERO_NYILATKOZAT = 74,
        [Description("Üzletrész átruházásáról szóló szerződés, társasági szerződés módosítása")]UZLETRESZ_ATRUHAZASAROL_SZOLO_SZERZODES_TARSASAGI_SZERZODES_MODOSITASA = 75,
        [Description("Végrendelet")]                               VEGRENDELET = 76,
        [Description("Vételi jog alapítása (opciós szerződés)")]  VETELI_JOG_ALAPITASA = 77,
        [Description("Zálogszerződés")]                            ZALOGSZERZODES = 78,
        [Description("Zálogszerződés (járulékos, határidőhöz kötött)")]ZALOGSZERZODES_JARULEKOS_HATARIDOHOZ_KOTOTT = 79,
        /// <summary>
        /// 80 is the highest value; giving a new member 81 at the end leaves every existing integer
        /// unchanged, whereas inserting it in alphabetical position and renumbering would change
        /// the meaning of any integer already stored or cast from this enum.
        /// </summary>
        [Description("Zálogszerződés (lejárat nélküli pl. keretbiztosítéki vagy önálló zálog)")]ZALOGSZERZODES_LEJARAT_NELKULI = 80
    }

    /// <summary>
    /// Members run from 1 to 22 with no zero member, so the same default-value rule applies: 0 is a
    /// legal value of the type but matches no name and carries no description.
    /// </summary>
    public enum NemperesEljarasForm
    {
        [Description("Általános meghatalmazások nyilvántartásának vezetése")]ALTALANOS_MEGHATALAMZASOK_NYILVANTARTASANAK_VEZETESE = 1,
        [Description("Bejegyzett élettársi kapcsolat megszüntetése")]BEJEGYZETT_ELETTARSI_KAPCSOLATMEGSZUNTETESE = 2,
        [Description("Élettársi kapcsolat fenn nem állásáról szóló nyilatkozat bejegyzése")]ELETTARSI_KAPCSOLAT_FENN_NEM_ALLASROL_SZOLO_NYILATKOZAT_BEJEGYZESE = 3,
        [Description("Élettársi kapcsolat fennállásáról szóló nyilatkozat bejegyzése")]ELETTARSI_KAPCSOLAT_FENNALASAROL_SZOLO_NYILATKOZAT_BEJEGYZESE = 4,
        [Description("Élettársi nyilatkozatok nyilvántartásának vezetése")]ELETTARSI_NYILATKOZAT_NYILVANTARTASANAK_VEZETESE = 5,
        [Description("Előzetes bizonyítás")]ELOZETES_BIZONYITAS = 6,
        [Description("Értékpapír és okirat semmissé nyilvánítási ügy")]ERTEKPAPIR_ES_OKIRAT_SEMMISSE_NYILVANTARTASI_UGY = 7,
        /// <summary>
        /// Abbreviations inside labels, such as the one here, are kept as text only; nothing in the
        /// enum expands them, and the identifier repeats them in capitals.
        /// </summary>
        [Description("EU FMH eljárás")]EU_FMH_ELJARAS = 8,
        [Description("Gépjármű zálognyilvántartás")]GEPJARMU_ZALOGNYILVANTARTAS = 9,
        [Description("Gyermek nevéről szóló utólagos nyilatkozat bejegyzése")]GYERMEK_NEVEROL_SZOLO_UTOLAGOS_NYILATKOZAT_BEJEGYZESE = 10,
        [Description("Hagyatéki, Pót-hagyatéki ügy")]HAGYATEKI_POT_HAGYATEKI_UGY = 11,
        [Description("Házassági és élettársi vagyonjogi szerződések nyilvántartásának vezetése")]HAZASSAGI_ES_ELETTARSI_VAGYONJOGI_SZERZODESEK_NYILVANTARTASANAK_VEZETESE = 12,
        [Description("Igazságügyi szakértő kirendelése")]IGAZSAGUGYI_SZAKERO_KIRENDELESE = 13,
        [Description("Jogutódlás megállapítása a Hbnytv. alapján")]JOGUTODLAS_MEGALLAPITASA_A_HBNYTV_ALAPJAN = 14,
        [Description("Közjegyző előtti egyezségi eljárás")]KOZJEGYZO_ELOTTI_EGYEZSEGI_ELJARAS = 15,
        [Description("Közjegyzői teljesítési letéti eljárás")]KOZJEGYZOI_TELJESITESI_LETETI_ELJARAS = 16,
        /// <summary>
        /// Two actions joined by a comma in the label become one identifier joined by an
        /// underscore, and both are represented by the single value 17.
        /// </summary>
        [Description("Megtagadás, javítás")]MEGTAGADAS_JAVITAS = 17,
        [Description("Okirat, pénz és érték megőrzése")]OKIRAT_PENZ_ES_ERTEK_MEGORZESE = 18,
        [Description("Valószínű öröklési jogcím igazolására irányuló eljárás")]VALOSZINU_OROKLESI_JOGCIM_IGAZOLASARA_IRANYULO_ELJARAS = 19,
        [Description("Végrehajtás elrendelése jóváhagyott egyezség és okirat alapján")]VEGREHAJTAS_ELRENDELESE_JOVAHAGYOTT_EGYEZSEG_ES_OKIRAT_ALAPJAN = 20,
        [Description("Zálogjogi nyilvántartással összefüggő eljárás")]ZALOGI_NYILVANTARTASSAL_OSSZEFUGGO_ELJARAS = 21,
        /// <summary>
        /// Value 22 closes this enum; appending rather than inserting keeps existing numbers 1 to
        /// 22 stable.
        /// </summary>
        [Description("Záradéki tanúsítvány készítésének megtagadása")]ZARADEKI_TANUSITVANY_KESZITESENEK_MEGTAGADASA = 22
    }

    /// <summary>
    /// Members are numbered 1 to 17; as with the other two enums there is no 0 member, so a zero
    /// value read from storage or an int cast is accepted by the type but is not a named form.
    /// </summary>
    public enum ZaradekiTanusitvanyForm
    {
        [Description("Aláírási nyilatkozat, aláírás minta")]ALAIRASI_NYILATKOZAT_ALAIRAS_MINTA = 1,
        [Description("Céges aláírási címpéldány")]CEGES_ALAIRASI_CIMPELDANY = 2,
        /// <summary>
        /// The general entry sits at 3 because it falls alphabetically between "Céges" and
        /// "Elektronikus", not at the end of the list, so code should not assume the catch-all is
        /// the highest or last value.
        /// </summary>
        [Description("Egyéb")]EGYEB = 3,
        [Description("Elektronikus letéti tár")]ELEKTRONIKUS_LETETI_TAR = 4,
        /// <summary>
        /// The all-capital prefix in this label is copied unchanged into the identifier, and the
        /// sort still places it after "Elektronikus".
        /// </summary>
        [Description("ENYER tanúsítás")]ENYER_TANUSITAS = 5,
        [Description("Fordítás hitelesítés")]FORDITAS_HITELESITES = 6,
        /// <summary>
        /// The parenthesised examples appear only in the description; the identifier stops before
        /// them, so the label is the only place that lists the examples.
        /// </summary>
        [Description("Hiteles céginformációs adat (cégkivonat, cégmásolat, mérleg stb.)")]HITELES_CEGINFORMACIOS_ADAT = 7,
        [Description("Hiteles elektronikus másolat")]HITELES_ELEKTRONIKUS_MASOLAT = 8,
        [Description("Hiteles tulajdoni lap")]HITELES_TULAJDONI_LAP = 9,
        [Description("Jogi jelentőségű tény tanúsítása")]JOGI_JELENTOSEGU_TENY_TANUSITASA = 10,
        [Description("Másolat hitelesítés")]MASOLAT_HITELESITES = 11,
        [Description("Névaláírás hitelesítés civil szervezet részére")]NELALIRAS_HITELESITES_CIVIL_SZERVEZET_RESZERE = 12,
        [Description("Névaláírás hitelesítés jogi vagy jogi személyiség nélküli szervezet részére")]NEVALAIRAS_HITELESITES_JOGI_VAGY_JOGI_SZEMELYISEG_NELKULI_SZERVEZET_RESZERE = 13,
        [Description("Névaláírás hitelesítés természetes személy részére")]NEVALAIRAS_HITELESITES_TERMESZETES_SZEMELY_RESZERE = 14,
        [Description("Okirat felmutatás tanúsítása")]OKIRAT_FELMUTATAS_TANUSITASA = 15,
        /// <summary>
        /// Member 16 follows the "Okirat" entry because "Pmt" sorts after "Okirat", even though its
        /// label concerns name-signature certification like members 12 to 14.
        /// </summary>
        [Description("Pmt tv. alá eső névaláírás hitelesítés")]PMT_TV_ALA_ESO_NEVALAIRAS_HITELESITES = 16,
        /// <summary>
        /// Value 17 is the last; a new form appended after it keeps the integers of all existing
        /// entries unchanged.
        /// </summary>
        [Description("Zálognyilvántartás")]ZALOGNYILVANTARTAS = 17
    }
}
