using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Dalbetec.Common;
using Dalbetec.Common.Collections;
using Dalbetec.Common.Html.DOM;
using Dalbetec.OperatingSystem;
using Xunit;

namespace Security.Tests.Libraries
{
    public class CommonTests
    {
        [Fact]
        public void HexConversionGoesBothWaysAndRejectsBadInput()
        {
            Assert.Equal(new byte[] { 0x00, 0x3f, 0xAB, 0xff }, ConvertEx.HexStringToByteArray("003fAbFF"));
            Assert.Equal("003fabff", ConvertEx.ByteArrayToHexString(new byte[] { 0x00, 0x3f, 0xAB, 0xff }));
            Assert.Throws<ArgumentException>(() => ConvertEx.HexStringToByteArray("abc"));
            Assert.Throws<ArgumentException>(() => ConvertEx.HexStringToByteArray("0g"));
        }

        [Fact]
        public void NumberedCountsUpAndKeepsWithinTheLength()
        {
            Assert.Equal("a(2)", "a".Numbered());
            Assert.Equal("a(10)", "a(9)".Numbered());
            Assert.Equal("(2)", "".Numbered());
            Assert.Equal("abc(2)", "abcdef".Numbered(6));
            Assert.Throws<ArgumentException>(() => "a".Numbered(2));

            Assert.Equal("a(2).txt", FileInfoEx.NumberedFileName("a.txt"));
            Assert.Equal(System.IO.Path.Combine("d", "a(3).txt"), FileInfoEx.NumberedFileName(System.IO.Path.Combine("d", "a(2).txt")));
            string numbered = FileInfoEx.NumberedFileName(new string('x', 300) + ".txt");
            Assert.Equal(FileInfoEx.MAX_FILENAME_LENGTH, numbered.Length);
            Assert.EndsWith("x(2).txt", numbered);
        }

        [Fact]
        public void IntervalExcludesItsBoundsAndRejectsReversedOnes()
        {
            var interval = new Interval<int>(1, 5);
            Assert.False(interval.InRange(1));
            Assert.True(interval.InRange(3));
            Assert.False(interval.InRange(5));
            Assert.False(interval.Infinity);

            var open = new Interval<int>();
            Assert.True(open.Infinity);
            Assert.True(open.InRange(int.MinValue));
            open.End = 0;
            Assert.False(open.InRange(0));
            Assert.True(open.InRange(-1));

            Assert.Throws<IntervalException>(() => new Interval<int>(2, 1));
            Assert.Throws<IntervalException>(() => interval.Start = 6);
            new Interval<int>(2, 2);
        }

        [Fact]
        public void MRUListPutsTheLastPeekedFirstAndDropsTheOldest()
        {
            var list = new MRUList<string>(3, StringComparer.OrdinalIgnoreCase);
            foreach (var s in new[] { "a", "b", "c" })
                list.Peek(s);
            list.Peek("A");
            Assert.Equal(new[] { "A", "c", "b" }, list.ToArray());
            list.Peek("d");
            Assert.Equal(new[] { "d", "A", "c" }, list.ToArray());
            Assert.Equal(3, list.Count);
            list.Remove("c");
            Assert.Equal(2, list.Count);

            var unlimited = new MRUList<int>();
            Enumerable.Range(0, 50).ToList().ForEach(unlimited.Peek);
            Assert.Equal(49, unlimited.First());
            Assert.Equal(50, unlimited.Count);
        }

        const string Page = "lead <html><head><META name=\"k\" content='v'/><title>T</title></head>" +
                            "<body><p class=x>Hello <br/> world</p></body></html>";

        [Fact]
        public void HtmlParserBuildsTheTreeWithHeadAndMeta()
        {
            HtmlDocument doc = new HtmlParser().Parse(Page);
            Assert.Equal("html", doc.RootElement.Text);
            Assert.Equal("head", doc.Head.Text);
            Assert.Equal("v", doc.Head.Meta.Single().Attributes["content"].StringValue);

            HtmlElement body = doc.RootElement.Children[1];
            HtmlElement p = body.Children[0];
            Assert.Equal("x", p.Attributes["CLASS"].StringValue);
            Assert.Equal(new[] { "Hello", "br", "world" }, Enumerable.Range(0, p.Children.Count).Select(i => p.Children[i].Text));
            Assert.Equal(Dalbetec.Common.Html.HtmlElementType.Text, p.Children[0].ElementType);
        }

        [Fact]
        public void AsyncWorkerCompletesWithTheResultOrAnError()
        {
            var worker = new AsyncWorker<int, ProgressChangedEventArgs, int>((n, op) =>
            {
                if (n < 0) throw new InvalidOperationException("negative");
                return n * 2;
            });
            bool cancelled = false;
            Assert.Equal(8, worker.Work(4, ref cancelled));

            AsyncWorkResult<int> result = RunAsync(worker, 21);
            Assert.Equal(42, result.Result);
            Assert.False(result.Cancelled);
            Assert.Null(result.Error);

            result = RunAsync(worker, -1);
            Assert.IsType<InvalidOperationException>(result.Error);
        }

        [Fact]
        public void AsyncWorkerCancelStopsTheMethodAndIsReported()
        {
            var started = new ManualResetEvent(false);
            var progress = new ManualResetEvent(false);
            // The method heeds the cancel only once the gate is open, so the first waits time out.
            var gate = new ManualResetEvent(false);
            var worker = new AsyncWorker<int, ProgressChangedEventArgs, int>((n, op) =>
            {
                while (!op.Cancelled || !gate.WaitOne(0))
                {
                    op.PostProgressChanged(new ProgressChangedEventArgs(++n % 100, null));
                    started.Set();
                    Thread.Sleep(5);
                }
                return n;
            });
            worker.ProgressChangedEvent += (s, e) => progress.Set();
            AsyncWorkResult<int> result = RunAsync(worker, 0, () =>
            {
                Assert.True(started.WaitOne(10000));
                Assert.False(worker.WorkAsynch(0));
                Assert.False(worker.CancelAndWait(50));
                Assert.False(worker.CancelAndWait(50));
                gate.Set();
                Assert.True(worker.CancelAndWait(10000));
            });
            Assert.True(result.Cancelled);
            Assert.True(result.Result > 0);
            Assert.True(progress.WaitOne(10000));
            Assert.False(worker.Busy);
        }

        static AsyncWorkResult<int> RunAsync(AsyncWorker<int, ProgressChangedEventArgs, int> worker, int n, Action whileRunning = null)
        {
            var old = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            try
            {
                var done = new ManualResetEvent(false);
                AsyncWorkResult<int> result = null;
                worker.CompletedEvent += (s, r) => { result = result ?? r; done.Set(); };
                Assert.True(worker.WorkAsynch(n));
                whileRunning?.Invoke();
                Assert.True(done.WaitOne(10000));
                Assert.True(SpinWait.SpinUntil(() => !worker.Busy, 10000));
                return result;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(old);
            }
        }
    }
}
