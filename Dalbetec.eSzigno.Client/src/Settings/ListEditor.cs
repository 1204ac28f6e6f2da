/*
 * Edits an ordered list of strings in an owner-drawn list box, with add, edit, delete and move
 * buttons and a test button for a selected timestamp URL. Each string is wrapped in a
 * ListEditorItem coloured by the optional IEnabledItems filter. Accepted strings use the list's
 * normal colour and rejected ones are gray, but both stay in the list and are returned by Items.
 * Dialogs are owned by MyParentForm, and the test needs a session set through SetXSignSession.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalbetec.XSign4Net;
using Dalbetec.Shared;
using Dalbetec.eSzigno.Client.Shared;
using Dalbetec.eSzigno.Client.Shared.Signatures;
using Dalbetec.Windows.Forms;
using Dalbetec.eSzigno.Client.Shared.Settings;

namespace Dalbetec.eSzigno.Client.Settings {
    public partial class ListEditor : UserControl {
        /// <summary>
        /// When null, every item counts as enabled and none is grayed.
        /// </summary>
        private IEnabledItems<string> mEnabledItems;

        private LocalizedString mLoc;

        /// <summary>
        /// Read only by BtnTest_Click, so it must be set before the test button is used.
        /// </summary>
        private Dalbetec.XSign4Net.XSignSession mxSignSession;
        public void SetXSignSession( XSignSession session ) { mxSignSession = session; }

        public void TestButtonVisible( bool isVisible ) { BtnTest.Visible = isVisible; }

        public IWin32Window MyParentForm { private get; set; }

        public ListEditor() {
            InitializeComponent();
            mLoc = LocalizedString.Instance;
        }

        public IEnabledItems<string> EnabledItems {
            get { return mEnabledItems; }
            set { mEnabledItems = value; }
        }

        /// <summary>
        /// The getter copies each item's ToString into a new list. The setter clears the list and
        /// refills it through AddItem, so null or empty strings are dropped and colours are
        /// recomputed against the current filter.
        /// </summary>
        public IEnumerable<string> Items {
            get {
                List<string> items = new List<string>();
                foreach ( ListEditorItem item in lbValues.Items ) {
                    items.Add( item.ToString() );
                }
                return items;
            }
            set {
                lbValues.Items.Clear();
                foreach ( String item in value ) {
                    AddItem( item );
                }
            }
        }

        public void SetEnabled( bool enabled ) {
            foreach ( Control c in this.Controls ) {
                c.Enabled = enabled;
            }
        }

        /// <summary>
        /// Ignores null or empty text; new items go to the end of the list.
        /// </summary>
        private void AddItem( String item ) {
            if ( string.IsNullOrEmpty( item ) ) return;

            if ( mEnabledItems == null || mEnabledItems.IsEnabledItem( item ) ) {
                lbValues.Items.Add( new ListEditorItem( lbValues.ForeColor, item ) );
            } else {
                lbValues.Items.Add( new ListEditorItem( System.Drawing.Color.Gray, item ) );
            }
        }

        /// <summary>
        /// Replaces the selected entry in place using the same colour rule as AddItem; does nothing
        /// for empty text or when nothing is selected.
        /// </summary>
        private void ModifyItem( String item ) {
            if ( string.IsNullOrEmpty( item ) || !IsThereSelected() ) return;

            if ( mEnabledItems == null || mEnabledItems.IsEnabledItem( item ) ) {
                lbValues.Items[lbValues.SelectedIndex] = new ListEditorItem( lbValues.ForeColor, item );
            } else {
                lbValues.Items[lbValues.SelectedIndex] = new ListEditorItem( System.Drawing.Color.Gray, item );
            }
        }

        private void btnEdit_Click( object sender, EventArgs e ) {
            if ( !IsThereSelected() ) return;

            using ( EditStringDialog esd = new EditStringDialog() ) {
                esd.Text = mLoc.edit;
                esd.Value = Convert.ToString( lbValues.Items[lbValues.SelectedIndex] );
                if ( esd.ShowDialog( MyParentForm ) == DialogResult.OK ) {
                    ModifyItem( esd.Value );
                }
            }
        }

        private void btnAdd_Click( object sender, EventArgs e ) {
            using ( EditStringDialog esd = new EditStringDialog() ) {
                esd.Text = mLoc.add;
                esd.Value = string.Empty;
                if ( esd.ShowDialog( MyParentForm ) == DialogResult.OK ) {
                    AddItem( esd.Value );
                }
            }
        }

        private void btnDelete_Click( object sender, EventArgs e ) {
            if ( !IsThereSelected() ) return;

            lbValues.Items.RemoveAt( lbValues.SelectedIndex );
        }

        /// <summary>
        /// Swaps the selected item with the one above and moves the selection with it, so repeated
        /// clicks keep moving the same item; e.g. index 2 becomes 1, and the first item stays put.
        /// </summary>
        private void btnUp_Click( object sender, EventArgs e ) {
            if ( !IsThereSelected() ) return;

            if ( lbValues.SelectedIndex > 0 ) {
                int selectedIndex = lbValues.SelectedIndex;
                object value = lbValues.Items[selectedIndex];
                lbValues.Items[selectedIndex] = lbValues.Items[selectedIndex - 1];
                lbValues.Items[selectedIndex - 1] = value;
                lbValues.SelectedIndex = selectedIndex - 1;
            }
        }

        /// <summary>
        /// Mirror of btnUp_Click; the last item stays put.
        /// </summary>
        private void btnDown_Click( object sender, EventArgs e ) {
            if ( !IsThereSelected() ) return;

            if ( lbValues.SelectedIndex < lbValues.Items.Count - 1 ) {
                int selectedIndex = lbValues.SelectedIndex;
                object value = lbValues.Items[selectedIndex];
                lbValues.Items[selectedIndex] = lbValues.Items[selectedIndex + 1];
                lbValues.Items[selectedIndex + 1] = value;
                lbValues.SelectedIndex = selectedIndex + 1;
            }
        }

        /// <summary>
        /// Index -1 arrives when the list is empty. Selected items are drawn in WhiteSmoke over the
        /// highlight background and others in their own colour, so a grayed entry looks like any
        /// other while selected.
        /// </summary>
        private void lbValues_DrawItem( object sender, DrawItemEventArgs e ) {
            if ( e.Index < 0 ) return;

            bool itemSelected = (( e.State & DrawItemState.Selected ) == DrawItemState.Selected);
            ListEditorItem item = lbValues.Items[e.Index] as ListEditorItem;

            e.DrawBackground();
            if ( itemSelected ) {
                e.Graphics.DrawString( item.Message, e.Font, new System.Drawing.SolidBrush( System.Drawing.Color.WhiteSmoke ), e.Bounds.X, e.Bounds.Y );
            } else {
                e.Graphics.DrawString( item.Message, e.Font, new System.Drawing.SolidBrush( item.ItemColor ), e.Bounds.X, e.Bounds.Y );
            }
            e.DrawFocusRectangle();
        }

        private bool IsThereSelected() {
            if ( lbValues.SelectedIndex == -1 ) return false;
            return true;
        }

        /// <summary>
        /// Points the session at only the selected URL, adds a timestamp to a new dossier under a
        /// progress dialog, and shows the timestamp's details. Cancelling the progress dialog
        /// returns from inside try, so the finally block still runs.
        /// </summary>
        private void BtnTest_Click( object sender, EventArgs e ) {
            if ( !IsThereSelected() ) {
                MessageBox.Show( this, mLoc.choose_ts_url, mLoc.test, MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return;
            }

            Dalbetec.XSign4Net.XSignSession xSignSession = this.mxSignSession;
            string tsUrl = lbValues.Items[lbValues.SelectedIndex].ToString();

            try {
                xSignSession.SetTimeStampURLs( new string[] { tsUrl } );

                Dalbetec.XSign4Net.ES3.ES3TimeStamp timeStamp;
                using ( Dalbetec.XSign4Net.ES3.ES3Dossier dossier = xSignSession.NewDossier() ) {
                    timeStamp = null;
                    // create timestamp
                    if ( LongProcessWithStatus.Show( this, mLoc.test, xSignSession, delegate { timeStamp = dossier.AddTimeStamp(); } ) != DialogResult.OK ) return;
                    // show details
                    SignatureDetailsDialog.ShowTimestamp( timeStamp.GetAttachedTSInformation(), this );
                }
            } catch ( Exception x ) {
                ExceptionHandler.HandleException( this, ExceptionHandler.OperationType.Signature, x, mLoc.ResourceManager.GetString("ts_error"), mLoc.ResourceManager.GetString("ts_title") );
            } finally {
                // reset sdk with saved ts urls
                using ( TimestampSettings ts = new TimestampSettings( false ) ) {
                    // When the saved URL list is empty, the session stays set to the tested URL.
                    if ( ts.TimestampURLs.Length > 0 ) xSignSession.SetTimeStampURLs( ts.TimestampURLs );
                }
            }
        }
    }
}
