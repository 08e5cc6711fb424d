// Stands in for the backend process: runs the API stand-in until Ctrl+C.
namespace LorbeTra.Api
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var server = await ApiServer.StartAsync(args.Length > 0 ? args[0] : "http://127.0.0.1:5080", Console.Out);
            Console.WriteLine($"API stand-in listening on {server.Address}");
            var stop = new TaskCompletionSource();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.TrySetResult();
            };
            await stop.Task;
            await server.StopAsync();
        }
    }
}
