// Stands in for Xamarin.Essentials' platform side (Platform.Init and the activity callbacks on Android): the state
// of this machine's device that the user sets on the screen, the permission prompts it shows, and what the app opens.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        static readonly object gate = new object();
        static readonly Dictionary<string, PermissionStatus> permissions = new Dictionary<string, PermissionStatus>(StringComparer.OrdinalIgnoreCase);
        static readonly List<PermissionPrompt> prompts = new List<PermissionPrompt>();

        /// <summary>The device's position as the user set it; null while location is off.</summary>
        public static Location Location { get; set; }

        /// <summary>The last position the device had, kept when location is turned off.</summary>
        public static Location LastKnownLocation { get; private set; }

        public static string ClipboardText { get; internal set; }

        /// <summary>Raised for each thing the app hands to the system (browser, dialer, maps, share sheet).</summary>
        public static event Action<string> Opened;

        /// <summary>Permission prompts the app asked for that the user has not answered yet, oldest first.</summary>
        public static IReadOnlyList<PermissionPrompt> Prompts
        {
            get { lock (gate) { return prompts.ToList(); } }
        }

        /// <summary>A new phone: location off and never known, no permission granted, no prompt open, empty clipboard.</summary>
        public static void Reset()
        {
            List<PermissionPrompt> open;
            lock (gate)
            {
                permissions.Clear();
                open = prompts.ToList();
                prompts.Clear();
            }
            open.ForEach(p => p.Result.TrySetCanceled());
            Location = null;
            LastKnownLocation = null;
            ClipboardText = null;
        }

        public static void SetLocation(double latitude, double longitude)
        {
            Location = new Location(latitude, longitude) { Timestamp = DateTimeOffset.UtcNow };
            LastKnownLocation = Location;
        }

        public static void TurnLocationOff()
        {
            Location = null;
        }

        /// <summary>What the user chose for a permission (Permissions' class name, e.g. "LocationWhenInUse"), in the
        /// prompt or in the system settings.</summary>
        public static PermissionStatus GetPermission(string name)
        {
            lock (gate)
            {
                return permissions.TryGetValue(name, out var status) ? status : PermissionStatus.Denied;
            }
        }

        public static void SetPermission(string name, bool granted)
        {
            lock (gate)
            {
                permissions[name] = granted ? PermissionStatus.Granted : PermissionStatus.Denied;
            }
        }

        internal static Task<PermissionStatus> Ask(string name)
        {
            lock (gate)
            {
                if (GetPermission(name) == PermissionStatus.Granted)
                {
                    return Task.FromResult(PermissionStatus.Granted);
                }
                var prompt = prompts.FirstOrDefault(p => string.Equals(p.Permission, name, StringComparison.OrdinalIgnoreCase));
                if (prompt == null)
                {
                    prompt = new PermissionPrompt(name);
                    prompts.Add(prompt);
                }
                return prompt.Result.Task;
            }
        }

        internal static void Answer(PermissionPrompt prompt, bool granted)
        {
            lock (gate)
            {
                if (!prompts.Remove(prompt))
                {
                    return;
                }
                permissions[prompt.Permission] = granted ? PermissionStatus.Granted : PermissionStatus.Denied;
            }
            prompt.Result.TrySetResult(granted ? PermissionStatus.Granted : PermissionStatus.Denied);
        }

        internal static Task Open(string what)
        {
            Opened?.Invoke(what);
            return Task.CompletedTask;
        }
    }

    /// <summary>The system's permission dialog: open until the user allows or denies.</summary>
    public class PermissionPrompt
    {
        internal PermissionPrompt(string permission)
        {
            Permission = permission;
        }

        public string Permission { get; }

        internal TaskCompletionSource<PermissionStatus> Result { get; } = new TaskCompletionSource<PermissionStatus>();

        public void Answer(bool granted)
        {
            Platform.Answer(this, granted);
        }
    }
}
