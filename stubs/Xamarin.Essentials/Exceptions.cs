// Stands in for Xamarin.Essentials' exceptions that the app catches.
using System;

namespace Xamarin.Essentials
{
    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message)
            : base(message)
        {
        }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// This stub has only a parameterless constructor, where Xamarin.Essentials also takes a
    /// message.
    /// </summary>
    public class FeatureNotSupportedException : NotSupportedException
    {
    }
}
