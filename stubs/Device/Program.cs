// Stand-in for a phone in a person's hand: starts the phone with the app installed, then reads
// typed commands, one a line (from the console or a script), and prints what the screen shows.
//
//   dotnet run --project stubs/Device -- [--data DIR] [--location LAT,LONG,STATE] [--script FILE] [--seed FILE] [--install PACKAGE] [--time-scale X]
using System;
using System.IO;

namespace Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var options = new Phone.Options();
            string script = null;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--data": options.Data = value; break;
                    case "--location": options.Location = value; break;
                    case "--script": script = value; break;
                    case "--seed": options.Seed = value; break;
                    case "--install": options.Install.Add(value); break;
                    case "--time-scale": options.TimeScale = double.Parse(value ?? "1", System.Globalization.CultureInfo.InvariantCulture); break;
                    default:
                        Console.Error.WriteLine("usage: Device [--data DIR] [--location LAT,LONG,STATE] [--script FILE] [--seed FILE] [--install PACKAGE]... [--time-scale X]");
                        return 2;
                }
                if (value == null)
                {
                    Console.Error.WriteLine(args[i] + " needs a value");
                    return 2;
                }
                i++;
            }
            TextWriter screen = Console.Out;
            if (script != null && !File.Exists(script))
            {
                Console.Error.WriteLine("no script " + script);
                return 2;
            }
            TextReader input = script == null ? Console.In : new StreamReader(script);
            using (Phone phone = Phone.Start(options))
            {
                screen.WriteLine("device: " + phone.Manifest.Package + " " + phone.Manifest.VersionName + " started; game server at " + phone.Server.BaseUrl
                    + " (game port " + phone.Server.SfsPort + "); data in " + phone.DataDir);
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    if (script != null)
                        screen.WriteLine("> " + line);
                    screen.Write(phone.Run(line));
                    screen.Flush();
                    if (line.Trim() == "quit")
                        break;
                }
            }
            return 0;
        }
    }
}
