/*
 * Caches Unity layer numbers, each looked up by name once when the class is first used, and
 * combines them into bit masks.
 */
using UnityEngine;

namespace Platypus.Core
{
    public static class Layers
    {
        /// <summary>
        /// LayerMask.NameToLayer returns -1 for a name not defined in the project's layers, so a
        /// missing layer shows up here as -1.
        /// </summary>
        public static readonly int Default = LayerMask.NameToLayer("Default");
        public static readonly int TransparentFX = LayerMask.NameToLayer("TransparentFX");
        public static readonly int IgnoreRaycast = LayerMask.NameToLayer("Ignore Raycast");
        public static readonly int Water = LayerMask.NameToLayer("Water");
        public static readonly int UI = LayerMask.NameToLayer("UI");
        public static readonly int Player = LayerMask.NameToLayer("Player");
        public static readonly int PlayerShot = LayerMask.NameToLayer("PlayerShot");
        public static readonly int Enemy = LayerMask.NameToLayer("Enemy");
        public static readonly int EnemyShot = LayerMask.NameToLayer("EnemyShot");
        public static readonly int LoadScreen = LayerMask.NameToLayer("LoadScreen");
        public static readonly int PlayerPickupCollider = LayerMask.NameToLayer("PlayerPickupCollider");
        public static readonly int Pickup = LayerMask.NameToLayer("Pickup");
        public static readonly int PlayerShotNoFruit = LayerMask.NameToLayer("PlayerShotNoFruit");

        /// <summary>
        /// Sets bit n for each layer n: GetMask(8, 9) gives 256 | 512 = 768, no arguments give 0,
        /// and repeated layers change nothing. C# masks the shift count to its low five bits, so a
        /// -1 layer sets bit 31.
        /// </summary>
        public static int GetMask(params int[] layers)
        {
            int layerMask = 0;
            for (int i = 0; i < layers.Length; i++)
            {
                layerMask |= 1 << layers[i];
            }
            return layerMask;
        }
    }
}
