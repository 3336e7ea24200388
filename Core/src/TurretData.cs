/*
 * Reads a turret's bullet settings from an entity's "turretData" JSON, where bullet count and
 * speed vary by difficulty, and expands them into one FireParams per bullet. CalculateBulletParams
 * spreads the bullets evenly over bulletSpreadAngle around angleOffset. It scales velocity by the
 * difficulty speed and a global multiplier, and places each spawn point bulletSpawnDistance along
 * its direction plus a fixed origin offset. Results are produced lazily, one per enumeration step.
 */
using System;
using System.Collections.Generic;
using Defective.JSON;
using Platypus.Core;
using UnityEngine;

public class TurretData
{
	public readonly DiffDict<int> bulletCount;
	public readonly float bulletSpawnDistance;
	public readonly float bulletOriginOffX;
	public readonly float bulletOriginOffY;
	public readonly DiffDict<float> bulletSpeed;
	public readonly float bulletSpreadAngle;
	public readonly string bulletEntity;

	public TurretData(EntityData entityData)
	{
		JSONObject turretData = new JSONObject();
		entityData.CustomBehaviourData.GetField(ref turretData, "turretData",field => { Debug.LogError("TurretData (" + entityData.Name + "): " + field + " not defined"); });
		// If the count object has no difficulty fields, no slot is defined, so Get logs an error
		// and returns 0 and no bullets are produced.
		turretData.GetField(out JSONObject bulletCountData, "bulletCount", new JSONObject());
		bulletCount = new DiffDict<int>(bulletCountData, x => x.intValue);
		turretData.GetField(ref bulletSpawnDistance, "bulletSpawnDistance",field => { Debug.LogError("TurretData (" + entityData.Name + "): " + field + " not defined"); });
		turretData.GetField(ref bulletOriginOffX, "bulletOriginOffX",field => { Debug.LogError("TurretData (" + entityData.Name + "): " + field + " not defined"); });
		turretData.GetField(ref bulletOriginOffY, "bulletOriginOffY",field => { Debug.LogError("TurretData (" + entityData.Name + "): " + field + " not defined"); });
		turretData.GetField(out JSONObject bulletSpeedData, "bulletSpeed", new JSONObject());
		bulletSpeed = new DiffDict<float>(bulletSpeedData, x => x.floatValue);
		turretData.GetField(ref bulletSpreadAngle, "bulletSpreadAngle",field => { Debug.LogError("TurretData (" + entityData.Name + "): " + field + " not defined"); });
		turretData.GetField(ref bulletEntity, "bulletEntity",field => { Debug.LogError("TurretData (" + entityData.Name + "): " + field + " not defined"); });
	}

	public IEnumerable<FireParams> CalculateBulletParams(Vector2 worldPosition, float angleOffset = 180.0f)
	{
		int effectiveBulletCount = bulletCount.Get(Globals.Difficulty);
		
		for (int i = 0; i < effectiveBulletCount; i++)
		{
			// Bullets are spaced from one edge of the spread to the other, and a single bullet
			// sits at the midpoint, on angleOffset. For example, 3 bullets over 90° at offset 180
			// fly at 135°, 180° and 225°.
			float subAngle = effectiveBulletCount == 1 ? 0.5f : i / (effectiveBulletCount - 1.0f);
			// In a full circle the last bullet would overlap the first at ±180°, so spacing uses i
			// / count instead: 4 bullets get -180°, -90°, 0° and 90° before the offset.
			if (bulletSpreadAngle == 360f && effectiveBulletCount != 1)
			{
				subAngle = (float)i / effectiveBulletCount;
			}
			
			float angle = Mathf.Lerp(-bulletSpreadAngle / 2, bulletSpreadAngle / 2, subAngle) + angleOffset;
			Vector2 direction = new Vector2(Mathf.Cos(angle * ((float)Math.PI / 180.0f)), Mathf.Sin(angle * ((float)Math.PI / 180.0f)));

			JSONObject args = new JSONObject();
			// Velocity is the unit direction times the difficulty speed times the global enemy
			// shot multiplier, stored as "mx" and "my" for the spawned bullet.
			args.AddField("mx", direction.x * bulletSpeed.Get(Globals.Difficulty) * Globals.enemyShotSpeedMultiplier);
			args.AddField("my", direction.y * bulletSpeed.Get(Globals.Difficulty) * Globals.enemyShotSpeedMultiplier);
			
			// The origin offsets are added after moving along the direction, so they shift every
			// bullet the same way whatever its angle.
			Vector2 spawnPosition = new Vector2(
				worldPosition.x + direction.x * bulletSpawnDistance + bulletOriginOffX,
				worldPosition.y + direction.y * bulletSpawnDistance + bulletOriginOffY);
			
			yield return new FireParams
			{
				direction = direction,
				spawnPosition = spawnPosition,
				angle = angle,
				bulletEntity = bulletEntity,
				args = args
			};
		}
	}

	/// <summary>
	/// Spawn data for one bullet; angle is in degrees and already includes angleOffset.
	/// </summary>
	public class FireParams
	{
		public Vector2 direction;
		public Vector2 spawnPosition;
		public float angle;
		public string bulletEntity;
		public JSONObject args;
	}
}
