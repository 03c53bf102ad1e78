using UnityEngine;

/// <summary>
/// Health of one car in a mission. Each hit by another car takes away that car's Damage, never
/// below 0, and an enemy brought to 0 counts once toward GamePlayController.EnemyKilled.
/// </summary>
public class CollisionManager : MonoBehaviour
{
	public float Health = 100;
	public float Damage;
	public bool Enemy;

	void OnCollisionEnter(Collision collision)
	{
		CollisionManager other = collision.gameObject.GetComponent<CollisionManager>();
		// A wreck takes no more damage, but it still hits the car that rams it.
		if (other == null || Health <= 0)
		{
			return;
		}
		Health -= other.Damage;
		if (Health <= 0)
		{
			Health = 0;
			if (Enemy)
			{
				GamePlayController.EnemyKilled++;
			}
		}
	}
}
