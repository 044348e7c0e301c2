using Xunit;

// Mono's runtime on this machine crashes now and then while test classes load on parallel threads: run them one
// after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
