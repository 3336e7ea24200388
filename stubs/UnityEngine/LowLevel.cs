// Stand-in for Unity's player loop (stubs/UnityEngine): the loop starts as Unity's default
// top-level stages, and whatever is set replaces it for the run.
using System;
using System.Linq;

namespace UnityEngine.PlayerLoop
{
    public struct Initialization { }
    public struct EarlyUpdate { }
    public struct FixedUpdate { }
    public struct PreUpdate { }
    public struct Update { }
    public struct PreLateUpdate { }
    public struct PostLateUpdate { }
}

namespace UnityEngine.LowLevel
{
    public struct PlayerLoopSystem
    {
        public delegate void UpdateFunction();

        public Type type;
        public PlayerLoopSystem[] subSystemList;
        public UpdateFunction updateDelegate;
        public IntPtr updateFunction;
        public IntPtr loopConditionFunction;
    }

    public static class PlayerLoop
    {
        /// <summary>
        /// Unity's default loop nests its own systems under every stage; each stage here has no
        /// subsystems. SetPlayerLoop only stores the loop and runs nothing.
        /// </summary>
        private static PlayerLoopSystem current = new PlayerLoopSystem
        {
            subSystemList = new[]
            {
                typeof(UnityEngine.PlayerLoop.Initialization), typeof(UnityEngine.PlayerLoop.EarlyUpdate),
                typeof(UnityEngine.PlayerLoop.FixedUpdate), typeof(UnityEngine.PlayerLoop.PreUpdate),
                typeof(UnityEngine.PlayerLoop.Update), typeof(UnityEngine.PlayerLoop.PreLateUpdate),
                typeof(UnityEngine.PlayerLoop.PostLateUpdate)
            }.Select(stage => new PlayerLoopSystem { type = stage }).ToArray()
        };

        public static PlayerLoopSystem GetCurrentPlayerLoop() => current;
        public static void SetPlayerLoop(PlayerLoopSystem loop) => current = loop;
    }
}
