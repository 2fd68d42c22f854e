using Xunit;

// The program keeps one controller (VP.Controller) and shared preferences in statics, as it runs
// them; the tests share them too, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
