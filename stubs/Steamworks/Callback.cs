// Stand-in for Steamworks.NET's Callback<T> and GameOverlayActivated_t (Steam client not available here): the host raises callbacks.
using System.Collections.Generic;

namespace Steamworks
{
    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        static readonly List<Callback<T>> registered = new List<Callback<T>>();
        readonly DispatchDelegate handler;

        Callback(DispatchDelegate handler) { this.handler = handler; }

        public static Callback<T> Create(DispatchDelegate handler)
        {
            var callback = new Callback<T>(handler);
            registered.Add(callback);
            return callback;
        }

        // What the Steam client would do: deliver the callback to every registered handler.
        public static void Raise(T param)
        {
            foreach (var callback in registered.ToArray()) callback.handler(param);
        }
    }
}
