using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// Runs a long operation of the signing engine on a worker thread while a small window shows
    /// a moving bar and the engine's status messages. The window closes when the operation ends;
    /// an exception of the operation is thrown again to the caller after the window closed.
    /// </summary>
    public class LongProcessWithStatus : Form
    {
        /// <summary>
        /// The session whose status messages are shown while the operation runs.
        /// </summary>
        public XSignSession mXSignSession;

        private static IWin32Window sHwnd;

        private readonly Action mAction;
        private readonly Label mStatus;
        private RoleCertDefaultCallbacks mRoleCertCallbacks;
        private Exception mException;

        /// <summary>
        /// The window of the operation running now, as owner for windows the operation opens.
        /// </summary>
        public static IWin32Window HWND
        {
            get { return sHwnd; }
        }

        public LongProcessWithStatus(XSignSession session, Action action)
        {
            mXSignSession = session;
            mAction = action;

            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Width = 420;
            Height = 120;

            mStatus = new Label { Dock = DockStyle.Top, Height = 36, AutoEllipsis = true };
            var bar = new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee, Height = 20 };
            Controls.Add(bar);
            Controls.Add(mStatus);
            Padding = new Padding(10);
        }

        /// <summary>
        /// Runs action with a status window titled text. OK when it ended, else Cancel.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, XSignSession session, Action action, RoleCertDefaultCallbacks roleCertCallbacks = null)
        {
            using (var form = new LongProcessWithStatus(session, action))
            {
                return form.ShowLongProcess(owner, text, roleCertCallbacks);
            }
        }

        /// <summary>
        /// Shows the window and runs the operation. Errors that the role certificate callbacks
        /// collected meanwhile are shown when it ended.
        /// </summary>
        public DialogResult ShowLongProcess(IWin32Window owner, string text, RoleCertDefaultCallbacks roleCertCallbacks = null)
        {
            Text = text;
            mRoleCertCallbacks = roleCertCallbacks;
            DialogResult result = ShowDialog(owner);
            if (mException != null)
            {
                ExceptionDispatchInfo.Capture(mException).Throw();
            }
            return result;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            sHwnd = this;
            if (mXSignSession != null)
            {
                mXSignSession.StatusMessage += OnStatusMessage;
            }

            var worker = new Thread(() =>
            {
                try
                {
                    mAction();
                    if (mRoleCertCallbacks != null)
                    {
                        mRoleCertCallbacks.FlushLastError();
                    }
                }
                catch (Exception ex)
                {
                    mException = ex;
                }
                BeginInvoke(new Action(Finish));
            });
            worker.IsBackground = true;
            worker.SetApartmentState(ApartmentState.STA);
            worker.Start();
        }

        private void Finish()
        {
            if (mXSignSession != null)
            {
                mXSignSession.StatusMessage -= OnStatusMessage;
            }
            sHwnd = null;
            DialogResult = mException == null ? DialogResult.OK : DialogResult.Cancel;
        }

        private void OnStatusMessage(string message)
        {
            if (IsHandleCreated)
            {
                BeginInvoke(new Action(() => mStatus.Text = message));
            }
        }
    }
}
