/*
 * Asks for the properties of a new signature and an optional comment, then turns them into the
 * SignProperties and SignatureComment objects used for signing. GetSignProperties drives
 * everything. It loads the stored defaults into the controls, lets LoadingSignProperties handlers
 * append their own comment types, and shows the dialog modally. On OK it builds the results and
 * writes the choices back through SaveSettings, which raises SavingSignProperties with the same
 * event arguments. Each comment type keeps its own text, so switching types in the combo box first
 * moves the edited text into the type shown before.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Settings;
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared.Signatures
{
    /// <summary>
    /// The custom comment types a schema adds to the signing dialog; on saving, their values as
    /// the user left them.
    /// </summary>
    public class SignPropertiesEventArgs : EventArgs
    {
        public SignPropertiesEventArgs()
        {
            // Starts empty, so handlers of LoadingSignProperties only add to it, and the dialog
            // appends whatever they added.
            CustomCommentTypes = new List<CommentType>();
        }

        public List<CommentType> CustomCommentTypes { get; private set; }
    }

    /// <summary>
    /// Asks for the properties of a new signature (policy, place, role, commitment type) and
    /// optionally a comment, starting from and saving to the signature property settings.
    /// </summary>
    public class SignPropertiesDialog : DialogLayout
    {
        /// <summary>
        /// Commitment types of ETSI TS 101 903 offered in the dialog.
        /// </summary>
        private static readonly string[] COMMITMENT_URLS =
        {
            "http://uri.etsi.org/01903/v1.2.2#ProofOfOrigin",
            "http://uri.etsi.org/01903/v1.2.2#ProofOfReceipt",
            "http://uri.etsi.org/01903/v1.2.2#ProofOfDelivery",
            "http://uri.etsi.org/01903/v1.2.2#ProofOfSender",
            "http://uri.etsi.org/01903/v1.2.2#ProofOfApproval",
            "http://uri.etsi.org/01903/v1.2.2#ProofOfCreation"
        };

        public event EventHandler<SignPropertiesEventArgs> LoadingSignProperties;
        public event EventHandler<SignPropertiesEventArgs> SavingSignProperties;

        /// <summary>
        /// Shown in the middle of the screen and in the task bar, for use without a main window.
        /// </summary>
        public bool mCenterScreenAndShowInTaskbar;

        private readonly TextBox mPolicy, mCity, mProvince, mPostalCode, mCountry, mRole, mComment;
        private readonly ComboBox mCommitment, mCommentType;
        private readonly CheckBox mCommentIsFile;
        /// <summary>
        /// The four standard types always come first in a fixed order, which SaveSettings relies on
        /// by index; custom types follow them.
        /// </summary>
        private readonly List<CommentType> mCommentTypes = new List<CommentType>();
        /// <summary>
        /// Created afresh on each load and passed to both events, so saving handlers see the same
        /// comment type objects, now holding the user's edits.
        /// </summary>
        private SignPropertiesEventArgs mCustomArgs;
        private bool mCommentEnabled = true;

        public SignPropertiesDialog()
        {
            LocalizedString loc = LocalizedString.Instance;
            Text = loc.sign_properties;
            mPolicy = AddField(loc.signature_policy_url);
            mCity = AddField(loc.sig_place_city);
            mProvince = AddField(loc.sig_place_province);
            mPostalCode = AddField(loc.sig_place_postal_code);
            mCountry = AddField(loc.sig_place_country);
            mRole = AddField(loc.signer_role);
            AddLabel(loc.commitment_type);
            mCommitment = AddRow(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 360, DisplayMember = "Text" });
            mCommitment.Items.Add(new CommitmentType(loc.none, ""));
            foreach (string url in COMMITMENT_URLS)
            {
                // The shown text is the part after '#', e.g. ProofOfOrigin; the first item, none,
                // carries an empty URL.
                mCommitment.Items.Add(new CommitmentType(url.Substring(url.IndexOf('#') + 1), url));
            }
            AddLabel(loc.comment_type);
            mCommentType = AddRow(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 360, DisplayMember = "Text" });
            mCommentType.SelectedIndexChanged += (s, e) => ShowSelectedComment();
            mComment = AddRow(new TextBox { Multiline = true, Width = 360, Height = 60 });
            mCommentIsFile = AddRow(new CheckBox { Text = loc.comment_from_file, AutoSize = true });
            mCommentIsFile.Click += (s, e) => ChooseCommentFile();
            AddButton(loc.cancel, DialogResult.Cancel);
            AddButton("OK", DialogResult.OK);
        }

        private TextBox AddField(string label)
        {
            AddLabel(label);
            return AddRow(new TextBox { Width = 360 });
        }

        /// <summary>
        /// Whether a comment can be given; acknowledgements of version 1 and some views take none.
        /// </summary>
        public bool CommentEnabled
        {
            get { return mCommentEnabled; }
            set
            {
                mCommentEnabled = value;
                mCommentType.Enabled = mComment.Enabled = mCommentIsFile.Enabled = value;
            }
        }

        /// <summary>
        /// Shows the dialog. On OK the properties and the comment (null when none is chosen) are
        /// returned and the choices stored as the next defaults; cancel tells whether the user
        /// cancelled, in which case both values are null.
        /// </summary>
        public void GetSignProperties(out SignProperties signProperties, out SignatureComment signatureComment, out bool cancel)
        {
            // Loaded again on every call, so each showing starts from the stored settings and asks
            // the handlers for their comment types afresh.
            LoadSettings();
            if (mCenterScreenAndShowInTaskbar)
            {
                StartPosition = FormStartPosition.CenterScreen;
                ShowInTaskbar = true;
            }

            signProperties = null;
            signatureComment = null;
            // Any result other than OK, including closing the window, counts as cancel; both
            // outputs stay null and nothing is saved.
            cancel = ShowDialog(Application.OpenForms["MainForm"]) != DialogResult.OK;
            if (cancel)
            {
                return;
            }

            // The shown type takes the editor's last edits, since no selection change has stored
            // them yet.
            StoreSelectedComment();
            // A disabled comment, or a chosen type whose value is empty, gives no comment.
            CommentType comment = mCommentEnabled ? mCommentType.SelectedItem as CommentType : null;
            if (comment != null && String.IsNullOrEmpty(comment.Value))
            {
                comment = null;
            }
            var commitment = (CommitmentType)mCommitment.SelectedItem;
            // Without a comment, the comment type still defaults to CT_COMMENT.
            signProperties = new SignProperties(mPolicy.Text, mPostalCode.Text, mCity.Text, mProvince.Text, mCountry.Text,
                mRole.Text, commitment.URL, comment != null ? comment.CommentTypeValue : SignatureCommentType.CT_COMMENT);
            if (comment != null)
            {
                // A file comment reads the whole file now and is named by its file name, with the
                // extension kept. A text comment is named by the type's display text and carried
                // as UTF-8 bytes. Settings are saved only after this step succeeds.
                signatureComment = comment.FileReference
                    ? new SignatureComment(Path.GetFileName(comment.Value), File.ReadAllBytes(comment.Value), "application/octet-stream", Path.GetExtension(comment.Value))
                    : new SignatureComment(comment.Text, Encoding.UTF8.GetBytes(comment.Value), "text/plain", ".txt");
            }
            SaveSettings(comment);
        }

        private void LoadSettings()
        {
            LocalizedString loc = LocalizedString.Instance;
            using (var settings = new SignPropertySettings(false))
            {
                mPolicy.Text = settings.SignaturePolicy;
                mCity.Text = settings.SignatureCity;
                mProvince.Text = settings.SignatureProvince;
                mPostalCode.Text = settings.SignaturePostalCode;
                mCountry.Text = settings.SignatureCountry;
                mRole.Text = settings.SignerRole;
                // The stored URL is matched to an item; a null, empty or unknown one selects index
                // 0, none.
                mCommitment.SelectedIndex = Math.Max(0, mCommitment.Items.Cast<CommitmentType>().ToList().FindIndex(c => c.URL == (settings.CommitmentType ?? "")));

                mCommentTypes.Clear();
                mCommentTypes.Add(Standard(SignatureCommentType.CT_COMMENT, loc.comment_megjegyzes, settings.CommentMegjegyzes));
                mCommentTypes.Add(Standard(SignatureCommentType.CT_GLOSS, loc.comment_szeljegyzet, settings.CommentSzeljegyzet));
                mCommentTypes.Add(Standard(SignatureCommentType.CT_OPINION, loc.comment_velemeny, settings.CommentVelemeny));
                mCommentTypes.Add(Standard(SignatureCommentType.CT_CLAUSE, loc.comment_zaradek, settings.CommentZaradek));
                mCustomArgs = new SignPropertiesEventArgs();
                LoadingSignProperties?.Invoke(this, mCustomArgs);
                mCommentTypes.AddRange(mCustomArgs.CustomCommentTypes);

                mCommentType.Items.Clear();
                mCommentType.Items.Add(new CommentType(SignatureCommentType.CT_COMMENT, loc.none, false));
                mCommentType.Items.AddRange(mCommentTypes.ToArray());
                // Matched by display text. The combo holds the none entry before the list, so list
                // index i is combo index i+1, and a miss (-1) selects none; a stored gloss type,
                // list index 1, shows at combo index 2.
                int selected = mCommentTypes.FindIndex(c => c.Text == settings.CommentType);
                mCommentType.SelectedIndex = selected + 1;
            }
        }

        /// <summary>
        /// Builds one standard type with the stored value as its PersistableValue, empty when
        /// nothing was stored; SaveSettings writes the same property back.
        /// </summary>
        private static CommentType Standard(SignatureCommentType type, string text, string value)
        {
            var comment = new CommentType(type, text, false);
            comment.PersistableValue = value ?? "";
            return comment;
        }

        private CommentType mShownComment;

        /// <summary>
        /// Stores the editors into the type shown until now, then shows the newly selected one.
        /// Index 0 shows nothing and disables the editors, and a file-reference type shows its path
        /// read-only.
        /// </summary>
        private void ShowSelectedComment()
        {
            StoreSelectedComment();
            mShownComment = mCommentType.SelectedIndex > 0 ? (CommentType)mCommentType.SelectedItem : null;
            mComment.Enabled = mCommentIsFile.Enabled = mCommentEnabled && mShownComment != null;
            mComment.Text = mShownComment != null ? mShownComment.Value : "";
            mCommentIsFile.Checked = mShownComment != null && mShownComment.FileReference;
            mComment.ReadOnly = mCommentIsFile.Checked;
        }

        private void StoreSelectedComment()
        {
            if (mShownComment != null)
            {
                mShownComment.Value = mComment.Text;
                mShownComment.FileReference = mCommentIsFile.Checked;
            }
        }

        /// <summary>
        /// Runs after the check box has already toggled. Unchecking only makes the text editable
        /// again and keeps the path as text. Checking asks for a file and undoes the check if the
        /// user cancels.
        /// </summary>
        private void ChooseCommentFile()
        {
            if (!mCommentIsFile.Checked)
            {
                mComment.ReadOnly = false;
                return;
            }
            using (var dialog = new OpenFileDialog { Filter = LocalizedString.Instance.all_files + " (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    mComment.Text = dialog.FileName;
                    mComment.ReadOnly = true;
                }
                else
                {
                    mCommentIsFile.Checked = false;
                }
            }
        }

        private void SaveSettings(CommentType chosen)
        {
            using (var settings = new SignPropertySettings(true))
            {
                settings.SignaturePolicy = mPolicy.Text;
                settings.SignatureCity = mCity.Text;
                settings.SignatureProvince = mProvince.Text;
                settings.SignaturePostalCode = mPostalCode.Text;
                settings.SignatureCountry = mCountry.Text;
                settings.SignerRole = mRole.Text;
                settings.CommitmentType = ((CommitmentType)mCommitment.SelectedItem).URL;
                // The chosen type's display text, or an empty string when no comment was made.
                settings.CommentType = chosen != null ? chosen.Text : "";
                // Indexes 0 to 3 are the four standard types, added by LoadSettings in this order.
                settings.CommentMegjegyzes = mCommentTypes[0].PersistableValue;
                settings.CommentSzeljegyzet = mCommentTypes[1].PersistableValue;
                settings.CommentVelemeny = mCommentTypes[2].PersistableValue;
                settings.CommentZaradek = mCommentTypes[3].PersistableValue;
            }
            // Raised after the settings above are disposed, with the arguments filled at load.
            SavingSignProperties?.Invoke(this, mCustomArgs);
        }
    }
}
