/*
 * Hosts the general options page: auto-save, signature properties display, signature standard, ZIP
 * transform, language, logging, and a work directory with a default stylesheet. LoadSettings
 * copies a GeneralSettings object into the controls, and SaveSettings copies the controls back.
 * The signature standard is held only as combo box text, and every mapping compares it against the
 * ST_ adjacent constants. Several control assignments in LoadSettings fire the designer-wired
 * handlers, so the order of its steps decides which value each control ends up with.
 * SignatureStandardChanged lets a host re-read XAdESVersion and MELASZReady from the unsaved
 * selection.
 */
using System;
using System.Windows.Forms;
using Dalbetec.Windows.Forms.Settings;
using Dalbetec.eSzigno.Client.Shared.Settings;
using System.IO;

namespace Dalbetec.eSzigno.Client.Settings {
    /// <summary>
    /// Summary description for GeneralSettingsPanel.
    /// </summary>
    public partial class GeneralSettingsPanel : UserControl, ISettingsPanel {

        /// <summary>
        /// chbAutoSave_CheckedChanged puts this value into the number box when auto-save is
        /// switched on while the box holds 0.
        /// </summary>
        public const int AUTOSAVE_INTERVAL_SEC = 60;

        /// <summary>
        /// Every mapping in this class compares cbStandard.Text against these exact strings, so
        /// changing one text changes how all of them treat that entry.
        /// </summary>
        public const string ST_ADES_132 = "XAdES 1.3.2";
        public const string ST_ADES_132_MELASZ_20 = "XAdES 1.3.2 + MELASZ 2.0";
        public const string ST_ADES_142 = "XAdES 1.4.2";
        public const string ST_ADES_142_MELASZ_20 = "XAdES 1.4.2 + MELASZ 2.0";
        public const string ST_ADES_EN_100 = "XAdES EN-1.0.0";

        public const string ACK_VERSION_1 = "V1";
        public const string ACK_VERSION_2 = "V2";

        private LocalizedString mLoc;

        /// <summary>
        /// Raised at the end of every LoadSettings and on each selection change of cbStandard.
        /// </summary>
        public event EventHandler SignatureStandardChanged;

        /// <summary>
        /// Derived from the current combo text rather than stored settings, so it reflects a choice
        /// that has not been saved yet; unknown text yields 1.3.2 through GetSignatureStandard.
        /// </summary>
        public Dalbetec.XSign4Net.XAdESVersion XAdESVersion {
            get {
                Dalbetec.XSign4Net.MELASZReady melaszReady;
                Dalbetec.XSign4Net.XAdESVersion xadesVersion;
                GetSignatureStandard(out melaszReady, out xadesVersion);
                return xadesVersion;
            }
        }

        public GeneralSettingsPanel() {
            InitializeComponent();
            mLoc = LocalizedString.Instance;

            cbStandard.Items.Add( ST_ADES_132 );
            cbStandard.Items.Add( ST_ADES_132_MELASZ_20 );
            cbStandard.Items.Add( ST_ADES_142 );
            cbStandard.Items.Add( ST_ADES_142_MELASZ_20 );
            cbStandard.Items.Add( ST_ADES_EN_100 );
        }

        /// <summary>
        /// Only the two "+ MELASZ 2.0" entries map to 2.0; every other text, including an empty one
        /// before LoadSettings runs, maps to NONE.
        /// </summary>
        public Dalbetec.XSign4Net.MELASZReady MELASZReady {
            get {
                string melaszStandard = cbStandard.Text;
                if ( melaszStandard == ST_ADES_132 || melaszStandard == ST_ADES_142 || melaszStandard == ST_ADES_EN_100 ) return Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_NONE;
                if ( melaszStandard == ST_ADES_132_MELASZ_20 || melaszStandard == ST_ADES_142_MELASZ_20 ) return Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_2_0;

                return Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_NONE;
            }
        }

        #region ISettingsPanel Members

        public Int32 ImageIndex {
            get { return 1; }
        }

        public void LoadSettings() {
            using ( GeneralSettings settings = new GeneralSettings( true ) ) {
                // Setting Checked first can make chbAutoSave_CheckedChanged put 60 into the box,
                // but the next line overwrites it with the stored interval; a stored 0 leaves the
                // box unchecked and disabled.
                chbAutoSave.Checked = (settings.AutoSaveInterval != 0);
                nupAutoSave.Value = settings.AutoSaveInterval;
                nupAutoSave.Enabled = chbAutoSave.Checked;

                chbShowSigProp.Checked = settings.ShowSigProp;

                // Picks one combo entry from the stored MELASZ level and XAdES version. Without
                // MELASZ, an unknown version shows 1.3.2. With MELASZ 2.0, only 1.4.2 is kept, and
                // any other version is shown as 1.3.2 + MELASZ 2.0, with the version on this
                // settings object set to match. A MELASZ value outside both cases leaves the combo
                // text unchanged.
                switch ( settings.MELASZReady ) {
                    case Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_NONE:
                        switch ( settings.XAdESVersion ) {
                            case Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_1_3_2:
                                cbStandard.Text = ST_ADES_132;
                                break;
                            case Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_1_4_2:
                                cbStandard.Text = ST_ADES_142;
                                break;
                            case Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_EN_1_0_0:
                                cbStandard.Text = ST_ADES_EN_100;
                                break;
                            default:
                                cbStandard.Text = ST_ADES_132;
                                break;
                        }
                        break;
                    case Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_2_0:
                        switch ( settings.XAdESVersion ) {
                            case Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_1_4_2:
                                cbStandard.Text = ST_ADES_142_MELASZ_20;
                                break;
                            case Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_1_3_2:
                            default:
                                settings.XAdESVersion = Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_1_3_2;
                                cbStandard.Text = ST_ADES_132_MELASZ_20;
                                break;
                        }
                        break;
                }

                // Must follow the standard: setting cbStandard.Text fires
                // cbStandard_SelectedIndexChanged, which checks or unchecks this box. This line
                // then restores the stored value, while the enabled state chosen by the handler
                // stays.
                chbZipTransform.Checked = settings.ZipTransform;

                cbLanguage.Items.Clear();
                cbLanguage.Items.Add( "Magyar" );
                cbLanguage.Items.Add( "English" );
                // Stored code HUN selects Magyar; any other code, including empty, selects
                // English.
                cbLanguage.SelectedItem = settings.Language == "HUN" ? "Magyar" : "English";

                chbLogging.Checked = settings.Logging;

                // The handler is called directly because assigning false fires CheckedChanged only
                // when the box was checked; the call disables the work directory and stylesheet
                // controls either way.
                cbWorkDir.Checked = false;
                cbWorkDir_CheckedChanged( cbWorkDir, EventArgs.Empty );
                // The work directory comes back only if it still exists. The stylesheet, stored as
                // a name relative to it, comes back only if the combined path is an existing file;
                // e.g. D:\docs and view.xsl require D:\docs\view.xsl.
                if ( !String.IsNullOrEmpty( settings.WorkDir ) && Directory.Exists( settings.WorkDir ) ) {
                    cbWorkDir.Checked = true;
                    tbWorkDir.Text = settings.WorkDir;

                    if ( !String.IsNullOrEmpty( settings.DefaultXslt ) ) {
                        string fullPath = Path.Combine( settings.WorkDir, settings.DefaultXslt );
                        cbXslt.Checked = false;
                        FileInfo xsltFi = new FileInfo( fullPath );
                        if ( xsltFi.Exists ) {
                            cbXslt.Checked = true;
                            tbXslt.Text = settings.DefaultXslt;
                        }
                    }
                }
            }

            // Raised even when the combo selection did not change, so listeners always see the
            // loaded standard.
            OnSignatureStandardChanged();
        }

        /// <summary>
        /// Writes the controls back through GeneralSettings; it always returns null and leaves
        /// cancel untouched.
        /// </summary>
        public Control SaveSettings( ref bool cancel ) {
            using ( GeneralSettings settings = new GeneralSettings( true ) ) {
                // An unchecked box stores 0, the value LoadSettings reads as auto-save switched
                // off.
                if ( !chbAutoSave.Checked )
                    settings.AutoSaveInterval = 0;
                else
                    settings.AutoSaveInterval = Convert.ToInt32( nupAutoSave.Value );

                settings.ShowSigProp = chbShowSigProp.Checked;

                // Inverse of the mapping in LoadSettings; text that matches no entry leaves both
                // stored values as they were.
                switch ( cbStandard.Text ) {
                    case ST_ADES_132:
                        settings.MELASZReady = Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_NONE;
                        settings.XAdESVersion = Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_1_3_2;
                        break;
                    case ST_ADES_132_MELASZ_20:
                        settings.MELASZReady = Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_2_0;
                        settings.XAdESVersion = Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_1_3_2;
                        break;
                    case ST_ADES_142:
                        settings.MELASZReady = Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_NONE;
                        settings.XAdESVersion = Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_1_4_2;
                        break;
                    case ST_ADES_142_MELASZ_20:
                        settings.MELASZReady = Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_2_0;
                        settings.XAdESVersion = Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_1_4_2;
                        break;
                    case ST_ADES_EN_100:
                        settings.MELASZReady = Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_NONE;
                        settings.XAdESVersion = Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_EN_1_0_0;
                        break;
                }

                // Any text other than Magyar is stored as ENG.
                settings.Language = ( cbLanguage.Text == "Magyar" ? "HUN" : "ENG" );

                settings.ZipTransform = chbZipTransform.Checked;
                settings.Logging = chbLogging.Checked;

                // The work directory is cleared first and stored again only when it is checked and
                // the directory exists. DefaultXslt is reset and re-checked only inside that
                // branch, so otherwise it keeps its earlier value.
                settings.WorkDir = "";
                if ( cbWorkDir.Checked && !string.IsNullOrEmpty( tbWorkDir.Text ) && Directory.Exists( tbWorkDir.Text ) ) {
                    settings.WorkDir = tbWorkDir.Text;

                    // set default stylesheet
                    settings.DefaultXslt = "";
                    // The stylesheet is kept only as a file name that exists inside the saved work
                    // directory.
                    if ( cbXslt.Checked && !string.IsNullOrEmpty( tbXslt.Text ) ) {
                        string fullPath = Path.Combine( settings.WorkDir, tbXslt.Text );
                        FileInfo xsltFi = new FileInfo( fullPath );
                        if ( xsltFi.Exists ) {
                            settings.DefaultXslt = tbXslt.Text;
                        }
                    }
                }
            }

            return null;
        }

        public Control ThisControl {
            get { return this; }
        }

        public String Title {
            get { return mLoc.general; }
        }

        #endregion

        protected void OnSignatureStandardChanged() {
            if ( SignatureStandardChanged != null ) SignatureStandardChanged( this, EventArgs.Empty );
        }

        /// <summary>
        /// Same text-to-pair mapping as SaveSettings, used by the XAdESVersion property; unknown or
        /// empty text falls back to NONE with 1.3.2, the same default LoadSettings shows.
        /// </summary>
        private void GetSignatureStandard( out Dalbetec.XSign4Net.MELASZReady melaszReady, out Dalbetec.XSign4Net.XAdESVersion xadesVersion ) {
            string signatureStandard = cbStandard.Text;
            if ( signatureStandard == ST_ADES_132 ) {
                melaszReady = Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_NONE;
                xadesVersion = Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_1_3_2;
            } else if ( signatureStandard == ST_ADES_132_MELASZ_20 ) {
                melaszReady = Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_2_0;
                xadesVersion = Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_1_3_2;
            } else if ( signatureStandard == ST_ADES_142 ) {
                melaszReady = Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_NONE;
                xadesVersion = Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_1_4_2;
            } else if ( signatureStandard == ST_ADES_142_MELASZ_20 ) {
                melaszReady = Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_2_0;
                xadesVersion = Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_1_4_2;
            } else if ( signatureStandard == ST_ADES_EN_100 ) {
                melaszReady = Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_NONE;
                xadesVersion = Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_EN_1_0_0;
            } else {
                melaszReady = Dalbetec.XSign4Net.MELASZReady.XS_MELASZ_READY_NONE;
                xadesVersion = Dalbetec.XSign4Net.XAdESVersion.XS_XADES_VERSION_1_3_2;
            }

        }

        /// <summary>
        /// MELASZ entries disable and uncheck ZIP transform, and every other entry enables and
        /// checks it; e.g. picking XAdES 1.4.2 turns the box on even if the user had cleared it.
        /// </summary>
        private void cbStandard_SelectedIndexChanged( object sender, EventArgs e ) {
            bool isMelaszVersion = cbStandard.Text == ST_ADES_132_MELASZ_20 || cbStandard.Text == ST_ADES_142_MELASZ_20;
            chbZipTransform.Enabled = !isMelaszVersion;
            chbZipTransform.Checked = !isMelaszVersion;

            OnSignatureStandardChanged();
        }

        private void chbAutoSave_CheckedChanged( object sender, EventArgs e ) {
            nupAutoSave.Enabled = chbAutoSave.Checked;
            // ha nincs megadva időköz, akkor 1 percet ajánlunk fel
            if ( nupAutoSave.Value == 0 && chbAutoSave.Checked ) {
                nupAutoSave.Value = AUTOSAVE_INTERVAL_SEC;
            }
        }

        /// <summary>
        /// cbXslt follows this box, and SetDefaultXsltCheck then decides the stylesheet fields from
        /// both boxes.
        /// </summary>
        private void cbWorkDir_CheckedChanged( object sender, EventArgs e ) {
            btnSelectWorkDir.Enabled = cbWorkDir.Checked;
            lWorkDir.Enabled = cbWorkDir.Checked;
            tbWorkDir.Enabled = cbWorkDir.Checked;

            cbXslt.Enabled = cbWorkDir.Checked;
            SetDefaultXsltCheck( cbWorkDir.Checked, cbXslt.Checked );
        }

        private void cbXslt_CheckedChanged( object sender, EventArgs e ) {
            SetDefaultXsltCheck( cbWorkDir.Checked, cbXslt.Checked );
        }

        /// <summary>
        /// The stylesheet label, text box and browse button are enabled only when both the work
        /// directory box and the XSLT box are checked.
        /// </summary>
        private void SetDefaultXsltCheck( bool workDir, bool xsltFile ) {
            btnXslt.Enabled = workDir && xsltFile;
            lXslt.Enabled = workDir && xsltFile;
            tbXslt.Enabled = workDir && xsltFile;
        }

        /// <summary>
        /// Only fills the text box; SaveSettings decides whether the folder is kept by checking
        /// that it exists.
        /// </summary>
        private void btnSelectWorkDir_Click( object sender, EventArgs e ) {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = mLoc.set_work_dir;
            if ( dlg.ShowDialog( this ) == DialogResult.OK ) {
                tbWorkDir.Text = dlg.SelectedPath;
            }
        }

        /// <summary>
        /// The dialog opens only when the work directory text names an existing folder, and it
        /// starts there. Only the file name is kept, so a file picked from another folder survives
        /// SaveSettings only if a file of that name also exists in the work directory.
        /// </summary>
        private void btnXslt_Click( object sender, EventArgs e ) {
            if ( !string.IsNullOrEmpty( tbWorkDir.Text ) && Directory.Exists( tbWorkDir.Text ) ) {
                OpenFileDialog ofdXslt = new OpenFileDialog();
                ofdXslt.InitialDirectory = tbWorkDir.Text;
                ofdXslt.Multiselect = false;
                ofdXslt.Title = mLoc.select_default_stylesheet;
                ofdXslt.Filter = "XSLT|*.xsl;*.xslt";
                if ( ofdXslt.ShowDialog( this ) == DialogResult.OK ) {
                    tbXslt.Text = Path.GetFileName( ofdXslt.FileName );
                }
            }
        }

    }
}
