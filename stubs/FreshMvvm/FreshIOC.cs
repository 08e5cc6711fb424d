// Stand-in for FreshMvvm's FreshIOC: a container of singletons that also builds unregistered classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace FreshMvvm
{
    public interface IFreshIOC
    {
        /// <summary>
        /// Register returns nothing in this stub, unlike FreshMvvm, whose Register returns options
        /// for the new registration.
        /// </summary>
        void Register<TInterface, TImpl>() where TInterface : class where TImpl : class, TInterface;

        T Resolve<T>() where T : class;
    }

    public static class FreshIOC
    {
        public static IFreshIOC Container { get; } = new FreshIOCContainer();
    }

    /// <summary>
    /// A registered type gets one instance, built on first use. An unregistered concrete class is
    /// built anew on each resolve, through the constructor with the most parameters that can all
    /// be resolved.
    /// </summary>
    internal sealed class FreshIOCContainer : IFreshIOC
    {
        private readonly object _gate = new object();
        private readonly Dictionary<Type, Type> _registrations = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();

        public void Register<TInterface, TImpl>() where TInterface : class where TImpl : class, TInterface
        {
            lock (_gate)
            {
                _registrations[typeof(TInterface)] = typeof(TImpl);
                _singletons.Remove(typeof(TInterface));
            }
        }

        public T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T));
        }

        internal object Resolve(Type type)
        {
            return Resolve(type, new List<Type>());
        }

        private object Resolve(Type type, List<Type> building)
        {
            Type implementation;
            lock (_gate)
            {
                if (_singletons.TryGetValue(type, out var existing))
                {
                    return existing;
                }

                _registrations.TryGetValue(type, out implementation);
            }

            if (implementation == null)
            {
                if (!IsBuildable(type))
                {
                    // This stub throws InvalidOperationException, unlike FreshMvvm, whose TinyIoC
                    // container throws TinyIoCResolutionException for a type it cannot resolve.
                    throw new InvalidOperationException($"Cannot resolve {type.FullName}: nothing is registered for it.");
                }

                return Build(type, building);
            }

            // Built outside the lock, since a constructor may resolve on another thread.
            var instance = Build(implementation, building);
            lock (_gate)
            {
                if (_singletons.TryGetValue(type, out var existing))
                {
                    return existing;
                }

                if (_registrations.TryGetValue(type, out var current) && current == implementation)
                {
                    _singletons[type] = instance;
                }

                return instance;
            }
        }

        private object Build(Type type, List<Type> building)
        {
            if (building.Contains(type))
            {
                throw new InvalidOperationException($"Cannot resolve {type.FullName}: its constructor needs itself ({string.Join(" -> ", building.Select(t => t.Name))}).");
            }

            building.Add(type);
            try
            {
                var constructor = type.GetConstructors()
                    .OrderByDescending(c => c.GetParameters().Length)
                    .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType, building)));
                if (constructor == null)
                {
                    throw new InvalidOperationException($"Cannot resolve {type.FullName}: no constructor has parameters that can all be resolved.");
                }

                var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType, building)).ToArray();
                try
                {
                    return constructor.Invoke(arguments);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    // A constructor's own exception is rethrown unwrapped with its stack, unlike
                    // TinyIoC, which reports a failed constructor as a TinyIoCResolutionException.
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    throw;
                }
            }
            finally
            {
                building.Remove(type);
            }
        }

        private bool CanResolve(Type type, List<Type> visiting)
        {
            lock (_gate)
            {
                if (_registrations.ContainsKey(type))
                {
                    return true;
                }
            }

            if (!IsBuildable(type) || visiting.Contains(type))
            {
                return false;
            }

            visiting.Add(type);
            try
            {
                return type.GetConstructors().Any(c => c.GetParameters().All(p => CanResolve(p.ParameterType, visiting)));
            }
            finally
            {
                visiting.Remove(type);
            }
        }

        private static bool IsBuildable(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsArray && !type.ContainsGenericParameters
                && !typeof(Delegate).IsAssignableFrom(type) && type != typeof(string);
        }
    }
}
