using Xunit;

// WinForms under Mono keeps one X connection for the process: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
