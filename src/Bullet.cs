/*
 * Fires a projectile along its right axis, reports it spent to the battle manager after ReportTime
 * and removes it after LifeTime; hitting an Enemy instead spawns a catching hat at that enemy's
 * hat position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float Speed = 3;
    public float ReportTime = 3f;
    public float LifeTime = 5f;

    void Start()
    {
        GetComponent<Rigidbody2D>().velocity = transform.right * Speed;

        // With the defaults the report comes at 3 s and removal at 5 s; destroying the bullet on a
        // hit stops this coroutine, so a hit bullet is not reported here.
        StartCoroutine(DestroyAndReport());
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        var enemy = other.gameObject.GetComponent<Enemy>();
        if (enemy != null)
        {
            Destroy(gameObject);

            SpawnFixedHat(enemy);
        }
    }

    IEnumerator DestroyAndReport()
    {
        yield return new WaitForSeconds(ReportTime);

        GameManager.Instance.BattleManager.OnBulletDestroyed();

        yield return new WaitForSeconds(LifeTime - ReportTime);

        Destroy(gameObject);
    }

    void SpawnFixedHat(Enemy enemy)
    {
        var fixedHat = Instantiate(GameManager.Instance.BattleManager.FixedHatPrefab,
            enemy.HatPosition.position, Quaternion.identity);

        var fixedHatComponent = fixedHat.GetComponent<FixedHat>();
        fixedHatComponent.Enemy = GameManager.Instance.BattleManager.Enemy;
    }
}
