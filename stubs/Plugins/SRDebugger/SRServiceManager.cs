// Replacement for the SRDebugger package (its SRF service locator): only the members the game's
// scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SRF.Service
{
    /// <summary>
    /// One instance per service type. GetService returns the one made before or creates it from
    /// the service type itself when it is a concrete class, else from the one concrete class of
    /// the service's assembly that implements it.
    /// </summary>
    public static class SRServiceManager
    {
        private static readonly Dictionary<Type, object> s_services = new Dictionary<Type, object>();

        static SRServiceManager()
        {
            UnityEngine.PlayerLoop.OnReset += () => s_services.Clear();
        }

        public static T GetService<T>() where T : class
        {
            object service;
            if (!s_services.TryGetValue(typeof(T), out service))
            {
                service = Activator.CreateInstance(FindImplementation(typeof(T)), true);
                s_services[typeof(T)] = service;
            }
            return (T)service;
        }

        public static bool HasService<T>() where T : class
        {
            return s_services.ContainsKey(typeof(T));
        }

        private static Type FindImplementation(Type serviceType)
        {
            if (!serviceType.IsAbstract && !serviceType.IsInterface)
            {
                return serviceType;
            }
            Type found = null;
            foreach (Type type in serviceType.Assembly.GetTypes())
            {
                if (!type.IsAbstract && !type.IsInterface && serviceType.IsAssignableFrom(type) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    if (found != null)
                    {
                        throw new InvalidOperationException("SRServiceManager: " + serviceType.Name + " has more than one implementation");
                    }
                    found = type;
                }
            }
            if (found == null)
            {
                throw new InvalidOperationException("SRServiceManager: no implementation of " + serviceType.Name);
            }
            return found;
        }
    }
}
