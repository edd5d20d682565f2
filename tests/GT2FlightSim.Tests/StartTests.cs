/*
 * Runs the game assembly's entry point with two scripted input lines on the console. It captures
 * everything printed and checks that the intro logo comes first, then the loading screen, and that
 * the start menu appears near the end.
 */
using System;
using System.IO;
using Xunit;

namespace GT2FlightSim.Tests
{
    public class StartTests
    {
        [Fact]
        public void ProgramPlaysTheIntroThenTheLoadingScreenThenStartLeadsToTheMenu()
        {
            TextReader input = Console.In;
            TextWriter output = Console.Out;
            StringWriter printed = new StringWriter();
            // The second scripted line names Buttons.Start.
            Console.SetIn(new StringReader("200\n600 Buttons.Start\n"));
            Console.SetOut(printed);
            try
            {
                // The entry point takes an empty argument array and runs synchronously, so all of
                // its output is captured before the console is restored.
                typeof(Game1).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                // The console is restored in finally, so a failing run does not leave the console
                // redirected for other tests.
                Console.SetIn(input);
                Console.SetOut(output);
            }
            string[] lines = printed.ToString().Split('\n');
            Assert.StartsWith("frame 60: [ZXBlogo]", lines[0]);
            Assert.Contains("[LoadingScreen]", lines[3]);
            Assert.Contains("\"Start Simulation\"", lines[lines.Length - 3]);
        }
    }
}
