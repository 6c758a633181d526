// Stand-in for the Unity ad service (not the service itself): it shows no real advert, it says
// that one is shown.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool initialized;

        public static bool isSupported => true;

        public static void Initialize(string gameId, bool testMode) => initialized = !string.IsNullOrEmpty(gameId);

        public static bool IsReady() => initialized;

        public static void Show() => Console.WriteLine("Advert shown");
    }
}
