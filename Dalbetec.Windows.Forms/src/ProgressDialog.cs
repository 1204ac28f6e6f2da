using System;
using System.Windows.Forms;
using Dalbetec.Common;

namespace Dalbetec.Windows.Forms
{
    /// <summary>
    /// Hosszabb lefutású, nem modális művelet futás közben kijelzésére használható ablak.
    /// </summary>
    public class ProgressDialog : ProgressDialogBase
    {
        /// <summary>
        /// Hosszú lefutású aszinkron műveletet reprezentáló függvény típus
        /// </summary>
        /// <param name="asyncOperation">A folyamat vezérlése, és adatok visszaadása a felhasználói felület felé</param>
        public delegate void UserMethodHandler(IAsyncOperation<ProgressChangedArgsEx> asyncOperation);

        /// <summary>
        /// The work parameter of this worker is the user delegate itself. OnLoad passes it in, and
        /// DoWork unwraps it.
        /// </summary>
        private AsyncWorker<UserMethodHandler, ProgressChangedArgsEx, object> mWorker;
        private UserMethodHandler mUserMethod;

        /// <summary>
        /// Progress dialog megjelenítése "modális" üzemmódban.
        /// </summary>
        /// <param name="owner">Az ablak tulajdonosa</param>
        /// <param name="title">Címsor</param>
        /// <param name="userMethod">Hosszú lefuású művelet</param>
        /// <returns>Az ablak bezárásának oka</returns>
        public static DialogResult ShowProgressDialog(IWin32Window owner, string title, UserMethodHandler userMethod)
        {
            // Same as the cancelable overload with cancelling turned off, so there is neither a
            // Cancel button nor a close box.
            return ShowProgressDialog(owner, title, false, userMethod);
        }

        /// <summary>
        /// Progress dialog megjelenítése "modális" üzemmódban.
        /// </summary>
        /// <param name="owner">Az ablak tulajdonosa</param>
        /// <param name="title">Címsor</param>
        /// <param name="cancelable">Megszakítható-e a folyamat</param>
        /// <param name="userMethod">Hosszú lefuású művelet</param>
        /// <returns>Az ablak bezárásának oka</returns>
        public static DialogResult ShowProgressDialog(IWin32Window owner, string title, bool cancelable, UserMethodHandler userMethod)
        {            
            using (ProgressDialog dlg = new ProgressDialog(userMethod))
            {
                dlg.Text = title;
                dlg.Cancelable = cancelable;
                // Blocks until the completion handler sets DialogResult or the window is closed.
                // Any exception kept in Error is then thrown on the caller's thread, whether it
                // came from the worker, from starting it or from cancelling it. So a return value
                // means success (OK) or a cancelled run (Cancel).
                DialogResult result = dlg.ShowDialog(owner);
                //kivételek továbbdobása
                if (dlg.Error != null) { throw dlg.Error; }

                return result;
            }
        }

        /// <summary>
        /// Progress dialog megjelenítése "modális" üzemmódban.
        /// </summary>
        /// <typeparam name="TResult">Eredmény típusa</typeparam>
        /// <param name="owner">Az ablak tulajdonosa</param>
        /// <param name="title">Címsor</param>
        /// <param name="userMethod">Hosszú lefuású művelet</param>
        /// <param name="result">Folyamat eredménye</param>
        /// <returns>Az ablak bezárásának oka</returns>
        public static DialogResult ShowProgressDialog<TResult>(IWin32Window owner, string title, out TResult result, AsyncWorker<object, ProgressChangedArgsEx, TResult>.UserMethodHandler userMethod)
        {
            // TWorkParams is fixed to object and the work parameter is null, so the user method
            // receives null.
            return ShowProgressDialog<object, TResult>(owner, title, false, null, out result, userMethod);
        }

        /// <summary>
        /// Progress dialog megjelenítése "modális" üzemmódban.
        /// </summary>
        /// <typeparam name="TResult">Eredmény típusa</typeparam>
        /// <param name="owner">Az ablak tulajdonosa</param>
        /// <param name="title">Címsor</param>
        /// <param name="cancelable">Megszakítható-e a folyamat</param>
        /// <param name="userMethod">Hosszú lefuású művelet</param>
        /// <param name="result">Folyamat eredménye</param>
        /// <returns>Az ablak bezárásának oka</returns>
        public static DialogResult ShowProgressDialog<TResult>(IWin32Window owner, string title, bool cancelable, out TResult result, AsyncWorker<object, ProgressChangedArgsEx, TResult>.UserMethodHandler userMethod)
        {
            return ShowProgressDialog<object, TResult>(owner, title, cancelable, null, out result, userMethod);
        }

        /// <summary>
        /// Progress dialog megjelenítése "modális" üzemmódban.
        /// </summary>
        /// <typeparam name="TResult">Eredmény típusa</typeparam>
        /// <typeparam name="TWorkParams">Kezdő paraméterek típusa</typeparam>
        /// <param name="owner">Az ablak tulajdonosa</param>
        /// <param name="title">Címsor</param>
        /// <param name="cancelable">Megszakítható-e a folyamat</param>
        /// <param name="workParams">Hosszú lefuású művelet kezdö paraméterei</param>
        /// <param name="userMethod">Hosszú lefuású művelet</param>
        /// <param name="result">Folyamat eredménye</param>
        /// <returns>Az ablak bezárásának oka</returns>
        public static DialogResult ShowProgressDialog<TWorkParams, TResult>(IWin32Window owner, string title, bool cancelable, TWorkParams workParams, out TResult result, AsyncWorker<object, ProgressChangedArgsEx, TResult>.UserMethodHandler userMethod)
        {
            // The dialog is built with object as its parameter type whatever TWorkParams is, so
            // workParams reaches the user method as an object.
            using (ProgressDialog<object, TResult> dlg = new ProgressDialog<object, TResult>(userMethod))
            {
                dlg.Text = title;
                dlg.WorkParams = workParams;
                dlg.Cancelable = cancelable;
                DialogResult dialogResult = dlg.ShowDialog(owner);
                //kivételek továbbdobása
                if (dlg.Error != null) { throw dlg.Error; }

                // Stays default(TResult) unless the completion handler stored a value.
                result = dlg.Result;
                return dialogResult;
            }
        }

        /// <summary>
        /// Folyamatkijelző ablak inicializálása
        /// </summary>
        public ProgressDialog(UserMethodHandler userMethod)
        {
            mUserMethod = userMethod;
            mWorker = new AsyncWorker<UserMethodHandler, ProgressChangedArgsEx, object>(DoWork);
            mWorker.ProgressChangedEvent += new AsyncWorker<UserMethodHandler, ProgressChangedArgsEx, object>.ProgressChangedHandler(mWorker_ProgressChangedEvent);
            mWorker.CompletedEvent += new AsyncWorker<UserMethodHandler, ProgressChangedArgsEx, object>.CompletedHandler(mWorker_CompletedEvent);            
        }                

        /// <summary>
        /// Adapts the user delegate to the worker's signature. The result is always null, so only
        /// Error and Cancelled report the outcome.
        /// </summary>
        object DoWork(UserMethodHandler userMethod, IAsyncOperation<ProgressChangedArgsEx> asyncOperation)
        {
            userMethod(asyncOperation);
            return null;
        }


        private void mWorker_ProgressChangedEvent(AsyncWorker<UserMethodHandler, ProgressChangedArgsEx, object> sender, ProgressChangedArgsEx progressChangedEventArgs)
        {
            this.SetProgress(progressChangedEventArgs);
        }

        /// <summary>
        /// Failure and cancellation both end with Cancel, and only success yields OK. Callers tell
        /// failure and cancellation apart through Error and Cancelled. Setting DialogResult closes
        /// the modal dialog.
        /// </summary>
        void mWorker_CompletedEvent(AsyncWorker<UserMethodHandler, ProgressChangedArgsEx, object> sender, AsyncWorkResult<object> completedEventArgs)
        {
            //sikeresen lefutott?
            mError = completedEventArgs.Error;
            mCancelled = completedEventArgs.Cancelled;
            if (completedEventArgs.Error != null)
            {
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            if (completedEventArgs.Cancelled)
            {
                //megszakitva
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
        
        /// <summary>
        /// base.OnLoad must run first because it clears Error, Cancelled and the progress display.
        /// Starting the worker before it could wipe an outcome the worker had already reported.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                mWorker.WorkAsynch(mUserMethod);
            }
            catch (Exception ex)
            {
                // If the worker cannot start, the exception is kept so the static helpers rethrow
                // it after the window closes.
                mError = ex;
                this.Close();
            }
        }

        /// <summary>
        /// Any close other than the completion handler's OK, such as the Cancel button or the close
        /// box, asks a busy worker to cancel. Closing is never held back, so the window goes away
        /// without waiting for the worker to stop.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            try
            {
                if (DialogResult == DialogResult.OK) return;
                if (mWorker.Busy) mWorker.Cancel();
            }
            catch (Exception ex)
            {
                // A failure while cancelling replaces any earlier error and is rethrown by the
                // static helpers.
                mError = ex;
            }
        }        
    }

    /// <summary>
    /// Hosszabb lefutású, nem modális művelet futás közben kijelzésére, paraméterezhetőség kezelésére használható ablak.
    /// </summary>
    /// <typeparam name="TResult">Folyamat eredménye</typeparam>
    /// <typeparam name="TWorkParams">Kezdő paraméterek típusa</typeparam>
    public class ProgressDialog<TWorkParams, TResult> : ProgressDialogBase
    {
        /// <summary>
        /// Paraméterek
        /// </summary>
        public TWorkParams WorkParams { get; set; }

        AsyncWorker<TWorkParams, ProgressChangedArgsEx, TResult> mWorker;
        /// <summary>
        /// Written only by the completion handler and reset in OnLoad.
        /// </summary>
        TResult mResult;

        /// <summary>
        /// Folyamatkijelző ablak inicializálása.
        /// </summary>
        public ProgressDialog(AsyncWorker<TWorkParams, ProgressChangedArgsEx, TResult>.UserMethodHandler userMethod)
        {
            mWorker = new AsyncWorker<TWorkParams, ProgressChangedArgsEx, TResult>(userMethod);
            mWorker.ProgressChangedEvent += new AsyncWorker<TWorkParams, ProgressChangedArgsEx, TResult>.ProgressChangedHandler(mWorker_ProgressChangedEvent);
            mWorker.CompletedEvent += new AsyncWorker<TWorkParams, ProgressChangedArgsEx, TResult>.CompletedHandler(mWorker_CompletedEvent);
        }

        /// <summary>
        /// Folyamat eredménye
        /// </summary>
        public TResult Result
        {
            get { return mResult; }
        }

        void mWorker_ProgressChangedEvent(AsyncWorker<TWorkParams, ProgressChangedArgsEx, TResult> sender, ProgressChangedArgsEx progressChangedEventArgs)
        {
            this.SetProgress(progressChangedEventArgs);
        }

        /// <summary>
        /// Same outcome rules as the non-generic dialog. Result is stored on every completion,
        /// whatever the outcome.
        /// </summary>
        void mWorker_CompletedEvent(AsyncWorker<TWorkParams, ProgressChangedArgsEx, TResult> sender, AsyncWorkResult<TResult> completedEventArgs)
        {
            mError = completedEventArgs.Error;
            mResult = completedEventArgs.Result;
            mCancelled = completedEventArgs.Cancelled;
            if (completedEventArgs.Error != null)
            {
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            if (completedEventArgs.Cancelled)
            {
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            this.DialogResult = DialogResult.OK;
        }
        
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // Cleared so that a dialog shown again does not keep the previous run's result.
                mResult = default(TResult);
                // WorkParams is read here, so it must be set before the dialog is shown.
                mWorker.WorkAsynch(WorkParams);
            }
            catch (Exception ex)
            {
                mError = ex;
                this.Close();
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            try
            {
                if (DialogResult == DialogResult.OK) return;
                if (mWorker.Busy) mWorker.Cancel();
            }
            catch (Exception ex)
            {
                mError = ex;
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Size = new System.Drawing.Size(375, 23);
            this.progressBar.Style = ProgressBarStyle.Continuous;
            // 
            // lblStatusMessage
            // 
            this.lblStatusMessage.Text = "";
            // 
            // ProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Cancelable = true;
            this.ClientSize = new System.Drawing.Size(385, 55);
            this.Name = "ProgressDialog";
            this.Controls.SetChildIndex(this.lblStatusMessage, 0);
            this.Controls.SetChildIndex(this.panelCancel, 0);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
