/*
 * Runs the example program's Main with console output captured, then checks that it returns zero
 * and prints the expected position, grounded flag, coin count and game state.
 */
using System;
using System.IO;
using Xunit;

public class ExampleTests
{
    [Fact]
    public void TheExampleWalksThePlayerOverTheCoinAndJumps()
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Assert.Equal(0, Example.Main());
        }
        finally
        {
            // The original writer is put back even when Main throws, so later tests do not print
            // into this buffer.
            Console.SetOut(console);
        }
        Assert.Contains("x = 3.92, grounded = True, coins = 1", output.ToString());
        Assert.Contains("in game = True", output.ToString());
    }
}
