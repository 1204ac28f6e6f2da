// The engine stand-in keeps one registration state per process and Mono's Windows Forms runs
// one message loop: tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
