using Xunit;

// Tests share static state (DataWrapper, GlobalSettings): run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
