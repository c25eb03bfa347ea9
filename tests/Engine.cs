using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The engine stand-in holds global state, so the tests run one at a time.</summary>
[CollectionDefinition("Engine")]
public class EngineCollection { }
