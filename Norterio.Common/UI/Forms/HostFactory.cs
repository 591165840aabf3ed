using System;
using System.Collections.Generic;

namespace Norterio.Common.UI.Forms
{
    /// <summary>
    /// Hands out one host form per form type, created on first request, so that every view of a
    /// program is shown on the same host.
    /// </summary>
    public static class HostFactory
    {
        private static readonly Dictionary<Type, HostForm> hosts = new Dictionary<Type, HostForm>();

        public static T GetHostForm<T>() where T : HostForm, new()
        {
            lock (hosts)
            {
                HostForm host;
                if (!hosts.TryGetValue(typeof(T), out host) || host.IsDisposed)
                {
                    host = new T();
                    hosts[typeof(T)] = host;
                }
                return (T)host;
            }
        }
    }
}
