using Xunit;

namespace Tests
{
    public class PlayerTests
    {
        [Fact]
        public void UnknownCommandsAndPathsPrintAnErrorAndThePlayerGoesOn()
        {
            string output = new App().Run("fly away", "click Canvas/NoSuchThing", "key Escape", "show");
            Assert.Contains("error: unknown command: fly", output);
            Assert.Contains("error: no object at Canvas/NoSuchThing", output);
        }
    }
}
