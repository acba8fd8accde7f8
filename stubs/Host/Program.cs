// The start program: stands in for the phone platform, starts the app and takes commands from
// standard input, one per line (see the README).
using System;
using System.Threading;

namespace SelteTec.Host {
    public static class Program {
        public static int Main(string[] args) {
            var session = AppSession.Start(0);
            bool quit = false;
            session.Platform.UriOpened += uri => Console.WriteLine("open address: " + uri);
            // What the app sends to the unit, but for the requests that poll it.
            session.Unit.CommandReceived += command => {
                string c = (string)command["c"];
                if (!c.StartsWith("get_") && c != "keep_alive") Console.WriteLine("unit got: " + command.ToString(Newtonsoft.Json.Formatting.None));
            };
            session.Platform.AlertShown += () => Console.WriteLine("(an alert is open: answer it)");

            var reader = new Thread(() => {
                Thread.Sleep(1200);
                Console.Write(session.Loop.Invoke(() => session.Screen.Render(session.Platform)));
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
                    string command = line;
                    Console.WriteLine("> " + command);
                    string error = session.Loop.Invoke(() => session.Execute(command));
                    if (error != null) Console.WriteLine(error);
                    Thread.Sleep(session.SettleTime(command));
                    Console.Write(session.Loop.Invoke(() => { session.SyncAppearing(); return session.Screen.Render(session.Platform); }));
                }
                quit = true;
                session.Loop.Post(_ => { }, null);
            }) { IsBackground = true };
            reader.Start();
            session.Loop.RunUntil(() => quit, Timeout.InfiniteTimeSpan);
            return 0;
        }
    }
}
