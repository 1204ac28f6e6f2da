/*
 * Describes the fixed set of document kinds the client works with and looks each one up by its
 * FileTypes value. The static constructor builds every instance once from localized texts and the
 * extension lists, and registers it through Add in mDocumentTypes, which DocumentTypes exposes.
 * The public static fields point to those same objects. Filter builds the open and save dialog
 * filter strings. IsTypeOf matches a file's extension against the same lists without needing an
 * instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// A kind of document the client creates or opens: its titles, file filter, icons and the
    /// file type that selects its view. The instances are fixed; DocumentTypes lists them in the
    /// order of the new-file dialog.
    /// </summary>
    public class DocumentType
    {
        /// <summary>
        /// New e-dossiers are saved with this extension. It is also the first entry of
        /// E_FILE_EXTENSIONS and the DefaultIconKey of every e-dossier based type.
        /// </summary>
        public const string E_FILE_EXTENSION = ".es3";
        /// <summary>
        /// An acknowledgement takes this extension in place of the dossier's when CreateAck_Click
        /// writes it beside the dossier.
        /// </summary>
        public const string ACKNOWLEDGEMENT_FILE_EXTENSION = ".et3";

        /// <summary>
        /// Image keys of the new-file dialog; each type gets one of them as its
        /// DefaultLargeIconKey.
        /// </summary>
        public const string NEW_EAKTA_ICON_KEY = "new_eakta";
        public const string NEW_ASIC_ICON_KEY = "new_asic";
        public const string NEW_PDF_ICON_KEY = "new_pdf";
        public const string NEW_ECEGELJARAS_ICON_KEY = "new_ecegeljaras";
        public const string NEW_KOZJEGYZO_ICON_KEY = "new_kozjegyzo";
        public const string NEW_INFO_ICON_KEY = "new_info";
        public const string NEW_CEGTORV_ICON_KEY = "new_cegtorv";
        public const string NEW_ERTEKBECSLO_ICON_KEY = "new_ertekbecslo";
        public const string NEW_MASS_PDF_SIGN_ICON_KEY = "new_mass_pdf_sign";
        public const string NEW_ONKORMANYZAT_ICON_KEY = "new_onkormanyzat";

        /// <summary>
        /// All entries are lowercase with a leading dot, because IsTypeOf lowercases the file's
        /// extension before comparing; an entry in another case would never match.
        /// </summary>
        private static readonly string[] E_FILE_EXTENSIONS = { E_FILE_EXTENSION, ".dosszie", ".dossier", ".nldossier", ".x132" };
        private static readonly string[] ASIC_EXTENSIONS = { ".asice", ".asics", ".sce", ".scs", ".asic" };
        private static readonly string[] PDF_EXTENSIONS = { ".pdf" };

        public static readonly DocumentType EFILE;
        public static readonly DocumentType ECEGELJARAS;
        public static readonly DocumentType CEGINFORMACIO;
        public static readonly DocumentType CEGTORVENYESSEG;
        public static readonly DocumentType ERTEKBECSLO;
        public static readonly DocumentType KOZJEGYZO;
        public static readonly DocumentType ONKORMANYZAT;
        public static readonly DocumentType ASIC_CONTAINER;
        public static readonly DocumentType PDF_DOCUMENT;
        public static readonly DocumentType MASS_PDF_SIGN;

        private static readonly Dictionary<FileTypes, DocumentType> mDocumentTypes = new Dictionary<FileTypes, DocumentType>();

        static DocumentType()
        {
            // Every localized text is read during type initialization, so titles and filters
            // follow the language that is active when DocumentType is first used and do not change
            // afterwards.
            LocalizedString loc = LocalizedString.Instance;
            // All e-dossier based types share this one filter, so opening any of them offers every
            // dossier extension.
            string eFileFilter = Filter(loc.doctype_efile, E_FILE_EXTENSIONS);
            // Only EFILE, ASIC_CONTAINER, PDF_DOCUMENT and MASS_PDF_SIGN pass true for
            // independent; the others pass false.
            EFILE = Add(new DocumentType(FileTypes.EFile, loc.doctype_efile, loc.doctype_efile_desc, eFileFilter, true, E_FILE_EXTENSION, NEW_EAKTA_ICON_KEY, loc.doctype_efile_file));
            // Types like this one reuse their own title as the default file name, while EFILE and
            // ASIC_CONTAINER take a separate *_file text.
            ECEGELJARAS = Add(new DocumentType(FileTypes.ECegeljaras, loc.doctype_ecegeljaras, loc.doctype_ecegeljaras_desc, eFileFilter, false, E_FILE_EXTENSION, NEW_ECEGELJARAS_ICON_KEY, loc.doctype_ecegeljaras));
            CEGINFORMACIO = Add(new DocumentType(FileTypes.CeginformacioKeres, loc.doctype_ceginformacio, loc.doctype_ceginformacio_desc, eFileFilter, false, E_FILE_EXTENSION, NEW_INFO_ICON_KEY, loc.doctype_ceginformacio));
            CEGTORVENYESSEG = Add(new DocumentType(FileTypes.Cegtorvenyesseg, loc.doctype_cegtorvenyesseg, loc.doctype_cegtorvenyesseg_desc, eFileFilter, false, E_FILE_EXTENSION, NEW_CEGTORV_ICON_KEY, loc.doctype_cegtorvenyesseg));
            ERTEKBECSLO = Add(new DocumentType(FileTypes.Ertekbecslo, loc.doctype_ertekbecslo, loc.doctype_ertekbecslo_desc, eFileFilter, false, E_FILE_EXTENSION, NEW_ERTEKBECSLO_ICON_KEY, loc.doctype_ertekbecslo));
            KOZJEGYZO = Add(new DocumentType(FileTypes.Kozjegyzo, loc.doctype_kozjegyzo, loc.doctype_kozjegyzo_desc, eFileFilter, false, E_FILE_EXTENSION, NEW_KOZJEGYZO_ICON_KEY, loc.doctype_kozjegyzo));
            ONKORMANYZAT = Add(new DocumentType(FileTypes.Onkormanyzat, loc.doctype_onkormanyzat, loc.doctype_onkormanyzat_desc, eFileFilter, false, E_FILE_EXTENSION, NEW_ONKORMANYZAT_ICON_KEY, loc.doctype_onkormanyzat));
            // The default icon key is the first extension in the list, here .asice.
            ASIC_CONTAINER = Add(new DocumentType(FileTypes.ASiCContainer, loc.doctype_asic, loc.doctype_asic_desc, Filter(loc.doctype_asic, ASIC_EXTENSIONS), true, ASIC_EXTENSIONS[0], NEW_ASIC_ICON_KEY, loc.doctype_asic_file));
            PDF_DOCUMENT = Add(new DocumentType(FileTypes.PDF, loc.doctype_pdf, loc.doctype_pdf_desc, Filter(loc.doctype_pdf, PDF_EXTENSIONS), true, PDF_EXTENSIONS[0], NEW_PDF_ICON_KEY, loc.doctype_pdf));
            // Shares PDF's filter, including its title, and its extension, so it opens the same
            // files as PDF_DOCUMENT; only its title, description, icon and file name differ.
            MASS_PDF_SIGN = Add(new DocumentType(FileTypes.MassPDFSign, loc.doctype_mass_pdf_sign, loc.doctype_mass_pdf_sign_desc, Filter(loc.doctype_pdf, PDF_EXTENSIONS), true, PDF_EXTENSIONS[0], NEW_MASS_PDF_SIGN_ICON_KEY, loc.doctype_mass_pdf_sign));
        }

        /// <summary>
        /// Dictionary.Add throws when the FileTypes value is already present, and that would fail
        /// the whole static constructor, so each file type may be registered only once. The
        /// argument is returned so the field can be set in the same statement.
        /// </summary>
        private static DocumentType Add(DocumentType documentType)
        {
            mDocumentTypes.Add(documentType.FileType, documentType);
            return documentType;
        }

        private static string Filter(string title, string[] extensions)
        {
            // For example, title T with { ".pdf" } gives the pattern *.pdf and the filter "T
            // (*.pdf)|*.pdf". The ASiC list gives *.asice;*.asics;*.sce;*.scs;*.asic on both sides
            // of the bar.
            string patterns = String.Join(";", extensions.Select(x => "*" + x));
            return String.Format("{0} ({1})|{1}", title, patterns);
        }

        /// <summary>
        /// Every document type by its file type, in the order of the new-file dialog.
        /// </summary>
        public static IDictionary<FileTypes, DocumentType> DocumentTypes
        {
            get { return mDocumentTypes; }
        }

        /// <summary>
        /// Whether the file's extension belongs to the file type. Any and All match every file,
        /// ForeignDossier matches the XML dossier extensions.
        /// </summary>
        public static bool IsTypeOf(FileTypes fileType, FileInfo file)
        {
            // FileInfo.Extension includes the dot, so Report.PDF gives .pdf after lowercasing. A
            // name without an extension gives the empty string, which matches no list.
            string ext = file.Extension.ToLowerInvariant();
            switch (fileType)
            {
                case FileTypes.Any:
                case FileTypes.All:
                    return true;
                case FileTypes.ASiCContainer:
                    return ASIC_EXTENSIONS.Contains(ext);
                case FileTypes.PDF:
                // The bulk PDF signing type opens plain PDF files.
                case FileTypes.MassPDFSign:
                    return PDF_EXTENSIONS.Contains(ext);
                case FileTypes.ForeignDossier:
                    return ext == ".xml" || E_FILE_EXTENSIONS.Contains(ext);
                default:
                    // Every other file type, the e-dossier based ones included, accepts only the
                    // e-dossier extensions; a .xml file therefore matches only ForeignDossier, Any
                    // and All.
                    return E_FILE_EXTENSIONS.Contains(ext);
            }
        }

        /// <summary>
        /// Private, so the only instances are the ones built in the static constructor; CanCreate
        /// is set true for each of them here.
        /// </summary>
        private DocumentType(FileTypes fileType, string title, string description, string fileFilter, bool independent,
            string defaultIconKey, string defaultLargeIconKey, string defaultFileName)
        {
            FileType = fileType;
            Title = title;
            Description = description;
            FileFilter = fileFilter;
            Independent = independent;
            CanCreate = true;
            DefaultIconKey = defaultIconKey;
            DefaultLargeIconKey = defaultLargeIconKey;
            DefaultFileName = defaultFileName;
        }

        public FileTypes FileType { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        /// <summary>
        /// Filter of the open and save dialogs, "title (*.a;*.b)|*.a;*.b".
        /// </summary>
        public string FileFilter { get; private set; }
        /// <summary>
        /// A type that is offered in the new-file dialog on its own, without a schema.
        /// </summary>
        public bool Independent { get; private set; }
        public bool CanCreate { get; private set; }
        /// <summary>
        /// Extension that the file icon cache loads the type's icon for.
        /// </summary>
        public string DefaultIconKey { get; private set; }
        /// <summary>
        /// One of the NEW_*_ICON_KEY images of the new-file dialog.
        /// </summary>
        public string DefaultLargeIconKey { get; private set; }
        /// <summary>
        /// Title of a new document of this type.
        /// </summary>
        public string DefaultFileName { get; private set; }

        /// <summary>
        /// Lists and combo boxes that hold the instances show this title.
        /// </summary>
        public override string ToString()
        {
            return Title;
        }
    }
}
