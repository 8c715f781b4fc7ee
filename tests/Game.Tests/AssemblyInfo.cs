// Unity's state (scene objects, time, PlayerPrefs) is static, so tests run one at a time.
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
