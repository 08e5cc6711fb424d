// Stands in for Xamarin.Essentials' Permissions: a check answers what the user chose, a request shows the device's
// prompt (Platform.Prompts) and answers when the user allows or denies it.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>()
            where TPermission : BasePermission, new()
        {
            return new TPermission().CheckStatusAsync();
        }

        public static Task<PermissionStatus> RequestAsync<TPermission>()
            where TPermission : BasePermission, new()
        {
            return new TPermission().RequestAsync();
        }

        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();

            public abstract Task<PermissionStatus> RequestAsync();
        }

        public class BasePlatformPermission : BasePermission
        {
            /// <summary>
            /// There is no manifest check here, whereas Xamarin.Essentials on Android throws
            /// PermissionException when the permission is not declared in AndroidManifest.xml.
            /// </summary>
            public override Task<PermissionStatus> CheckStatusAsync()
            {
                return Task.FromResult(Platform.GetPermission(GetType().Name));
            }

            public override Task<PermissionStatus> RequestAsync()
            {
                return Platform.Ask(GetType().Name);
            }
        }

        public class Camera : BasePlatformPermission
        {
        }

        public class LocationAlways : BasePlatformPermission
        {
        }

        public class LocationWhenInUse : BasePlatformPermission
        {
        }

        public class Photos : BasePlatformPermission
        {
        }

        public class StorageRead : BasePlatformPermission
        {
        }

        public class StorageWrite : BasePlatformPermission
        {
        }
    }

    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4
    }
}
