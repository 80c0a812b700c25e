using Xunit;

// The facades under test keep static registries, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
