using Xunit;

// Tests put neutral tokens into hidden-string slots that the code under other tests reads too, so
// the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
