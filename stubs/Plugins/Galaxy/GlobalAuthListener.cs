// Plain stand-in for the GOG Galaxy SDK, a sign-in service: the listener the game subclasses to
// hear how signing in went.
using System;
using System.Collections.Generic;

namespace Galaxy.Api
{
    /// <summary>
    /// Registers itself when constructed and stays registered until disposed. GalaxyInstance's
    /// ProcessData calls the registered listeners, in the order they were made.
    /// </summary>
    public abstract class GlobalAuthListener : IDisposable
    {
        public enum FailureReason
        {
            Undefined = 0,
            NoLicense = 4
        }

        private static readonly List<GlobalAuthListener> s_registered = new List<GlobalAuthListener>();
        private bool m_disposed;

        static GlobalAuthListener()
        {
            UnityEngine.PlayerLoop.OnReset += () => s_registered.Clear();
        }

        protected GlobalAuthListener()
        {
            s_registered.Add(this);
        }

        public abstract void OnAuthSuccess();

        public abstract void OnAuthFailure(FailureReason failureReason);

        public abstract void OnAuthLost();

        public void Dispose()
        {
            if (!m_disposed)
            {
                m_disposed = true;
                s_registered.Remove(this);
            }
        }

        internal bool IsDisposed
        {
            get { return m_disposed; }
        }

        internal static GlobalAuthListener[] Registered()
        {
            return s_registered.ToArray();
        }
    }
}
