// Command line of the BCF server stand-in (see Server.cs): 
//   BcfServer <port> <add-on version> <project title>... <e-mail>=<role>[:<name>]... [<IDS sets>.json]...
// Every user is a member of every project given, with the role given (project_leader, editor,
// reviewer, viewer). A .json file gives projects IDS specification sets by their title
// (Server.AddIDSSpecificationSets). It listens on 127.0.0.1 only and runs until Enter is pressed
// or stdin ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BcfServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port;
            if (args.Length < 3 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: BcfServer <port> <add-on version> <project title>... <e-mail>=<role>[:<name>]... [<IDS sets>.json]...");
                return 1;
            }
            var server = new Server(port, args[1]);
            var projects = args.Skip(2).Where(a => !a.Contains("=") && !a.EndsWith(".json")).Select(server.AddProject).ToList();
            foreach (string member in args.Skip(2).Where(a => a.Contains("=")))
            {
                string email = member.Substring(0, member.IndexOf('=')), role = member.Substring(email.Length + 1), name = email;
                if (role.Contains(":"))
                {
                    name = role.Substring(role.IndexOf(':') + 1);
                    role = role.Substring(0, role.IndexOf(':'));
                }
                foreach (string project in projects) server.AddMember(project, email, name, role);
            }
            foreach (string file in args.Skip(2).Where(a => a.EndsWith(".json"))) server.AddIDSSpecificationSets(File.ReadAllText(file));
            server.Start();
            Console.WriteLine("BCF server stand-in on " + server.Address + " (add-on version " + args[1] + ")");
            Console.In.ReadLine();
            server.Stop();
            return 0;
        }
    }
}
