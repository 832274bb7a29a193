using Xunit;

// The code under test keeps static state (the engine's scene, GameEngine's Lua state), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
