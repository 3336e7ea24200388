/*
 * Edits Unity's player loop by reading the current loop, rebuilding the root with a changed list
 * of its direct subsystems, and installing the result. Each method copies the root's own fields,
 * so only the order and membership of its children change. PrependSystem and AppendSystem insert
 * an entry of type T that carries the given delegate, and RemoveSystem takes entries of type T out
 * again. Only top-level entries are inspected, so the anchor type must be a direct child of the
 * root.
 */
using System;
using UnityEngine.LowLevel;

namespace Torveria.Util
{
    public static class PlayerLoopUtil
    {
        public static void PrependSystem<T>(Type placeBeforeSystem, PlayerLoopSystem.UpdateFunction updateDelegate)
        {
            // Reading the live loop on each call keeps changes made by earlier calls.
            var playerLoop = PlayerLoop.GetCurrentPlayerLoop();
            var newPlayerLoop = new PlayerLoopSystem {
                loopConditionFunction = playerLoop.loopConditionFunction,
                type = playerLoop.type,
                updateDelegate = playerLoop.updateDelegate,
                updateFunction = playerLoop.updateFunction,
            };
            
            var subSystemList = new System.Collections.Generic.List<PlayerLoopSystem>();
            foreach (var system in playerLoop.subSystemList)
            {
                // Matches by exact type. If several entries share it, a new entry goes before each
                // one. If none matches, the loop is set back unchanged.
                if (system.type == placeBeforeSystem)
                {
                    // The inserted entry has no subsystems of its own, and T serves only as its
                    // identifier for RemoveSystem.
                    subSystemList.Add(new PlayerLoopSystem { type = typeof(T), updateDelegate = updateDelegate });
                }
                subSystemList.Add(system);
            }
            newPlayerLoop.subSystemList = subSystemList.ToArray();
            PlayerLoop.SetPlayerLoop(newPlayerLoop);
        }
        
        public static void AppendSystem<T>(Type placeAfterSystem, PlayerLoopSystem.UpdateFunction updateDelegate)
        {
            var playerLoop = PlayerLoop.GetCurrentPlayerLoop();
            var newPlayerLoop = new PlayerLoopSystem {
                loopConditionFunction = playerLoop.loopConditionFunction,
                type = playerLoop.type,
                updateDelegate = playerLoop.updateDelegate,
                updateFunction = playerLoop.updateFunction,
            };
            
            var subSystemList = new System.Collections.Generic.List<PlayerLoopSystem>();
            foreach (var system in playerLoop.subSystemList)
            {
                subSystemList.Add(system);
                // With anchor B over [A, B, C], the result is [A, B, T, C].
                if (system.type == placeAfterSystem)
                {
                    subSystemList.Add(new PlayerLoopSystem { type = typeof(T), updateDelegate = updateDelegate });
                }
            }
            newPlayerLoop.subSystemList = subSystemList.ToArray();
            PlayerLoop.SetPlayerLoop(newPlayerLoop);
        }

        public static void RemoveSystem<T>()
        {
            var playerLoop = PlayerLoop.GetCurrentPlayerLoop();
            var newPlayerLoop = new PlayerLoopSystem {
                loopConditionFunction = playerLoop.loopConditionFunction,
                type = playerLoop.type,
                updateDelegate = playerLoop.updateDelegate,
                updateFunction = playerLoop.updateFunction,
            };
            
            var subSystemList = new System.Collections.Generic.List<PlayerLoopSystem>();
            foreach (var system in playerLoop.subSystemList)
            {
                // Drops every direct entry whose type is T, including duplicates left by repeated
                // inserts.
                if (system.type != typeof(T))
                {
                    subSystemList.Add(system);
                }
            }
            newPlayerLoop.subSystemList = subSystemList.ToArray();
            PlayerLoop.SetPlayerLoop(newPlayerLoop);
        }
    }
}
