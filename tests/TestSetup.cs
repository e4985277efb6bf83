using Xunit;

// The game keeps static state (the universe, the folk lists, the databases): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
