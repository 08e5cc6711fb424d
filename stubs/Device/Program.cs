// Stands in for the phone on this machine: starts the device and the app, then reads the user's actions from standard
// input, one a line (the syntax is at the top of Screen.cs), printing the screen after the start and after each.
using System;
using System.Threading.Tasks;

namespace LorbeTra.Device
{
    public static class Program
    {
        public static async Task Main()
        {
            var host = await DeviceHost.StartAsync();
            Console.Write(host.Screen.Render());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    Console.Write(host.Screen.Do(line));
                }
                catch (ScreenException e)
                {
                    Console.WriteLine("? " + e.Message);
                }
            }
            await host.DisposeAsync();
        }
    }
}
