// Stand-in for the Android OS on a phone: starts the app and reads the user's commands, one a line, printing the screen after each.
using System;
using System.IO;

namespace JalraTro.Phone
{
    public static class Program
    {
        public static void Main()
        {
            // The session captures Console.Out (what the phone shows); the screen goes to the real one.
            TextWriter screen = Console.Out;
            var phone = new PhoneSession();
            screen.Write(phone.Start());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                    break;
                if (line.Trim().Length == 0)
                    continue;
                // Typed commands are on the terminal already; piped ones are echoed so the transcript reads.
                if (Console.IsInputRedirected)
                    screen.WriteLine("> " + line);
                screen.Write(phone.Do(line));
            }
            phone.Stop();
        }
    }
}
