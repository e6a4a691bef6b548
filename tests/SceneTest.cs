using EbpGame.Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EbpGame.Tests
{
    /// <summary>Every test starts from a fresh scene; the tests share static singletons, so they run one at a time.</summary>
    public abstract class SceneTest
    {
        protected SceneTest()
        {
            // This base constructor runs before a derived test's constructor, so every scene is
            // built on a fresh one.
            Scene.New();
        }
    }
}
