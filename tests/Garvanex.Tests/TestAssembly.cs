using Xunit;

// The test classes run one after another: Mono's configuration system, which MemoryCache and the app settings read,
// is not safe to load from two threads at once, and the maps' Ctrl key state and tile URL setting are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
