// Stand-in for an ONVIF camera: answers on 127.0.0.1 the SOAP operations that the driver VMSManagedDevices.Onvif sends. No video.
using System;
using System.Threading;

namespace OnvifDevice
{
    public static class Program
    {
        /// <summary>OnvifDevice PORT USER PASSWORD</summary>
        public static int Main(string[] args)
        {
            if (args.Length < 3 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("usage: OnvifDevice PORT USER PASSWORD");
                return 2;
            }

            using (var camera = new Camera(port, args[1], args[2]))
            {
                camera.Start();
                Console.WriteLine($"ONVIF camera stand-in on http://127.0.0.1:{port}/onvif/device_service (Ctrl+C ends)");
                Thread.Sleep(Timeout.Infinite);
            }

            return 0;
        }
    }
}
