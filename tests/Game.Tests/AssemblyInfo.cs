using Xunit;

// The engine stand-in, PlayerPrefs and the game's singletons are one program's state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
