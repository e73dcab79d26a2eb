// The start of the game: builds a session, loads the first scene and carries out the commands typed on
// standard input or written in the file given as argument, one per line.
using System;
using System.IO;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            Session session = new Session(Console.Out);
            session.Start();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (!session.Execute(line)) break;
            }
            return 0;
        }
    }
}
