// Stand-in for Unity's UnityEngine (Unity 4.x API) so the game's scripts run in a console host; not the real engine.
// Social: a stand-in for Game Center sign-in that always answers false (there is no Game Center here).
using System;

namespace UnityEngine
{
    public class LocalUser
    {
        public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
    }

    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();
    }
}
