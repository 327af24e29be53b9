/*
 * Flies leftward, turned to 180 degrees so its right axis points left, and damages the player on
 * touching an Ally, vanishing then or after LifeTime.
 */
using UnityEngine;

public class EnemySoundWave : MonoBehaviour
{
    public float Speed = 5;
    public float LifeTime = 5f;

    void Start()
    {
        transform.rotation = Quaternion.Euler(0, 0, 180);
        GetComponent<Rigidbody2D>().velocity = transform.right * Speed;

        Destroy(gameObject, LifeTime);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        var ally = other.gameObject.GetComponent<Ally>();
        if (ally != null)
        {
            Destroy(gameObject);

            GameManager.Instance.BattleManager.ApplyDamageToPlayer();
        }
    }
}
