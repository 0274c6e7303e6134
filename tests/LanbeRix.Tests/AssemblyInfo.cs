using Xunit;

// The tests share static settings (Env), the local servers' ports and the audio stand-in.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
