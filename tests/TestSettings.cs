using Xunit;

// The tests share one X display, its focus and its clipboard, and Mono's WinForms keeps global
// state: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
