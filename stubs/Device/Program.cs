// The device program: `Device [--data DIR]` starts the app on the device folder DIR (default .device), reads one
// command a line from standard input until `quit` or the end, and prints what happened after each.
using System;
using System.Collections.Generic;

namespace Alvonia.TortaNiaMobile.Device
{
    static class Program
    {
        static void Main(string[] args)
        {
            var data = Array.IndexOf(args, "--data") is var at and >= 0 && at + 1 < args.Length ? args[at + 1] : ".device";
            var phone = new Phone();
            Print(phone.Start(data));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length == 0)
                    continue;
                try
                {
                    Print(phone.Run(line));
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                }
            }
        }

        static void Print(List<string> lines) => lines.ForEach(Console.WriteLine);
    }
}
