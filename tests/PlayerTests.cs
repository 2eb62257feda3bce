/*
 * Unknown commands, missing paths and a pick on a non-dropdown each print an error, and the run
 * goes on, so the last show still prints the main title.
 */
using Xunit;

namespace Tests
{
    public class PlayerTests
    {
        [Fact]
        public void UnknownCommandsAndPathsPrintAnErrorAndThePlayerGoesOn()
        {
            string output = new App().Run("fly away", "click Canvas/NoSuchThing", "pick Canvas/LogoContainer/Label 1", "show");
            Assert.Contains("error: unknown command: fly", output);
            Assert.Contains("error: no object at Canvas/NoSuchThing", output);
            Assert.Contains("error: no dropdown at Canvas/LogoContainer/Label", output);
            Assert.EndsWith("Canvas/LogoContainer/Label: 型钢手册", output.TrimEnd());
        }
    }
}
