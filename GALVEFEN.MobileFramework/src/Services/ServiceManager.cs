using System;
using System.Collections.Generic;
using System.Linq;

namespace GALVEFEN.MobileFramework.Services
{
    /// <summary>
    /// Generic shortcut that forwards to ServiceManager.GetService with no caller.
    /// </summary>
    public static class ServiceProvider<T> where T: IService
    {
        public static T GetService()
        {
            return ServiceManager.GetService<T>();
        }
    }

	/// <summary>
	/// Static registry of service instances, keyed by the generic type argument and an optional
	/// caller object that scopes an entry. Entries live in one shared list and lookups take the
	/// first match in insertion order. The methods do not treat a null caller the same way: Get
	/// with a caller matches only entries registered under an equal caller, while Remove, Has and
	/// RemoveAll with a caller also match entries registered with no caller. A null caller means
	/// "any entry" in lookups and "everything" in RemoveAll.
	/// </summary>
	public static class ServiceManager
	{
        private class ServiceContainer
        {
            public object UniqueIdentifier;
            public Type ServiceType;
            public IService Service;
        }

        /// <summary>
        /// List in registration order; FirstOrDefault makes earlier entries win when several match.
        /// </summary>
        static List<ServiceContainer> services = new List<ServiceContainer>();

        public static void RegisterService<U>(object caller, U concreteService) where U : IService
        {
            // Matches on typeof(U), the compile-time type argument, not the runtime type of the
            // service. With a null caller, the first entry of that type is reused whatever its
            // identifier.
            var container = services.FirstOrDefault(x => x.ServiceType == typeof(U) &&
                                                         (caller == null || IsEquals(caller, x.UniqueIdentifier)));
            if (container == null)
            {
                services.Add(new ServiceContainer()
                {
                    UniqueIdentifier = caller,
                    ServiceType = typeof(U),
                    Service = concreteService
                });
            }
            else
            {
                // An existing entry has its service replaced in place, so each type and caller
                // pair keeps one entry.
                container.Service = concreteService;
            }
		}

        public static T GetService<T>(object caller = null) where T: IService
        {
            // With a caller given, entries registered without one are never returned, because
            // IsEquals is false when either side is null.
            var res = services.FirstOrDefault(x => x.ServiceType == typeof(T) && 
                                                     (caller == null || IsEquals(x.UniqueIdentifier, caller)));
            return res != null ? (T)res.Service : default(T);
        }

        public static T RemoveService<T>(object caller = null) where T: IService
        {
            var res = services.FirstOrDefault(x => x.ServiceType == typeof(T) && (
                                                                    caller == null || 
                                                                    (x.UniqueIdentifier == null || IsEquals(x.UniqueIdentifier, caller))));
            if (res != null)
            {
                var ret = (T)res.Service;
                services.Remove(res);
                return ret;
            }

            return default(T);
        }

        public static bool HasService<T>(object caller = null) where T : IService
        {
            // Applies the same matching as RemoveService, so HasService can be true for a caller
            // that GetService returns default for.
            return (services.Exists(x => x.ServiceType == typeof(T) &&
                                         (caller == null || 
                                         (x.UniqueIdentifier == null || IsEquals(x.UniqueIdentifier, caller))) ));
        }

        public static void RemoveAllServices(object caller = null)
        {
            if (caller == null)
            {
                services.Clear();
                return;
            }

            // Removes the caller's entries and every unscoped entry as well.
            services.RemoveAll(x => (x.UniqueIdentifier == null || IsEquals(x.UniqueIdentifier, caller)));
        }

        private static bool IsEquals(object obj1, object obj2)
        {
            // Any null operand gives false, even when both are null; otherwise the result falls
            // back to obj1.Equals(obj2).
            if ((obj1 == null && obj2 == null) ||
                (obj1 == null && obj2 != null) ||
                (obj1 != null && obj2 == null))
            {
                return false;
            }

            if (obj1 != null && obj2 != null && obj1.Equals(obj2))
            {
                return true;
            }

            return false;
        }
	}
}
