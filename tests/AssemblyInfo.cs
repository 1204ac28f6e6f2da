using System.Reflection;
using System.Threading;
using System.Windows.Forms;

// The engine stand-in keeps one registration state per process and Mono's Windows Forms runs
// one message loop: tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: Security.Tests.NoWindowsFormsContextLeftAttribute]

namespace Security.Tests
{
    /// <summary>
    /// Mono's Windows Forms leaves its WindowsFormsSynchronizationContext on a thread after a
    /// message loop ran there, and that context posts through one static control, which by the
    /// next test is a finished program run's: what a later test on the same thread posts is lost
    /// (seen as local HTTP requests that time out). Each test starts on its thread without it.
    /// </summary>
    sealed class NoWindowsFormsContextLeftAttribute : Xunit.Sdk.BeforeAfterTestAttribute
    {
        public override void Before(MethodInfo methodUnderTest)
        {
            if (SynchronizationContext.Current is WindowsFormsSynchronizationContext) SynchronizationContext.SetSynchronizationContext(null);
        }
    }
}
