// The player: the host program's part of Unity. It starts the engine stand-in, loads MainScene and
// turns the commands it reads (standard input, or the file named as its argument) into taps and
// key presses.
using System;
using System.IO;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
            new CommandRunner(input, Console.Out).Run();
            return 0;
        }
    }
}
