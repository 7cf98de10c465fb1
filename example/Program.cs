/*
 * Picks a verb class by the first argument and turns its outcome into the exit code: 2 for an
 * unknown or missing verb, 1 with the message printed when any exception escapes, otherwise the
 * verb's own value.
 */
using System;

namespace Garvanex.Example
{
    /// <summary>
    /// The start of the parts: one verb per part.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            var verb = args.Length > 0 ? args[0] : string.Empty;
            try
            {
                switch (verb)
                {
                    case "db":
                        return DbVerb.Run(args);
                    // Labels are tried in order, so this guarded label has to come before the
                    // plain "scene" label.
                    case "scene" when args.Length > 1 && args[1] == "schedule": return ScheduleVerb.Run(args);
                    case "scene": return SceneVerb.Run(args);
                    case "server": return ServerVerb.Run(args);
                    case "import": return ImportVerb.Run(args);
                    case "onvif": return OnvifVerb.Run(args);
                    default:
                        Console.Error.WriteLine("usage: Garvanex.Example db|scene|server|import|onvif ... (see README.md)");
                        return 2;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
