using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dalbetec.Windows.Forms;
using Dalbetec.Windows.Forms.Settings;
using Xunit;

namespace Security.Tests.WindowsForms
{
    [Collection("WinForms")]
    public class DialogTests
    {
        /// <summary>
        /// Runs the check on the dialog once its modal loop is up, then closes it.
        /// </summary>
        internal static void WhenShown<T>(Action<T> check) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (form == null) return;
                timer.Stop();
                try { check(form); }
                finally { form.Close(); }
            };
            timer.Start();
        }

        [Fact]
        public void ExceptionDialogShowsTheMessageAndTheExceptionWithItsInnerException()
        {
            Exception ex;
            try { throw new InvalidOperationException("outer", new ArgumentException("inner")); }
            catch (Exception caught) { ex = caught; }

            string details = null, message = null, title = null;
            WhenShown<ExceptionDialog>(dlg =>
            {
                title = dlg.Text;
                message = dlg.Message;
                details = ((TextBox)typeof(ExceptionDialog).GetField("mTbException", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).Text;
            });
            ExceptionDialog.ShowExceptionDialog(null, "Title", "Something failed", ex);

            Assert.Equal("Title", title);
            Assert.Equal("Something failed", message);
            Assert.StartsWith("outer", details);
            Assert.Contains("*** Inner exception ***  inner", details);
        }
    }
}
