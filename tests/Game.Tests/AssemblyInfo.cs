using Xunit;

// The stand-in engine is static (one world per process), so test classes must not run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
