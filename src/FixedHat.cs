/*
 * Rocks a hat on an enemy and resolves one catch attempt. While Catching the hat swings on a
 * clamped sine; after 3 seconds it settles the next time it passes near level and rolls
 * CouldCatch. Success reports the enemy caught; failure plays a sound, reports the shot spent and
 * lets the hat tumble away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FixedHat : MonoBehaviour
{
    public enum CatchState { Catching, Failed, Success }

    public FollowerData Enemy;
    public float RotationSpeed = 5f;

    float _time;
    float _realtime;
    /// <summary>
    /// Defaults to Catching, the enum's first value, so a new hat starts swinging.
    /// </summary>
    CatchState _state;

    void OnEnable()
    {
        _time = 0;
    }

    void Update()
    {
        if (_state == CatchState.Catching)
        {
            _time += Time.deltaTime * RotationSpeed;
            _realtime += Time.deltaTime;

            // Sine times 45 clamped to plus or minus 25 makes the hat pause at each tilt;
            // RotationSpeed scales the swing, while _realtime counts plain seconds for the
            // 3-second minimum.
            var angle = Mathf.Sin(_time) * 45;

            if (angle < -25) angle = -25;
            if (angle > 25) angle = 25;

            if (_state == CatchState.Catching)
                transform.localRotation = Quaternion.Euler(0, 0, angle);

            if (_state == CatchState.Catching && _realtime > 3f && angle > -3 && angle < 3)
            {
                transform.localRotation = Quaternion.identity;

                if (CouldCatch())
                {
                    _state = CatchState.Success;

                    StartCoroutine(WinCoroutine());
                    Debug.Log("Catch");
                }
                else
                {
                    _state = CatchState.Failed;
                    GameManager.Instance.BattleManager.GetComponent<AudioSource>().Play();
                  GameManager.Instance.BattleManager.OnBulletDestroyed();
                    var rigidbody = GetComponent<Rigidbody2D>();
                    rigidbody.isKinematic = false;
                    rigidbody.gravityScale = 1;
                    rigidbody.AddForce(new Vector2(1.5f, 2.5f), ForceMode2D.Impulse);
                    rigidbody.angularVelocity = -200;

                    Destroy(gameObject, 5);

                    Debug.Log("Catch failed");
                }
            }
        }
    }

    IEnumerator WinCoroutine()
    {
        yield return new WaitForSeconds(0.5f);

        GameManager.Instance.BattleManager.SetState(BattleManager.BattleState.Caught);

        Destroy(gameObject, 3);
    }

    bool CouldCatch()
    {
        var chance = Random.value;
        // With CatchRate 0.5, above half HP it drops to 0.3 and below a quarter it doubles to 1.0;
        // Hp / 2 and Hp / 4 are integer divisions, so Hp 25 gives thresholds 12 and 6.
        var catchRate = Enemy.GetSpecies().CatchRate;

        if (Enemy.CurrentHp > Enemy.Hp / 2)
        {
            catchRate *= 0.6f;
            Debug.Log("Lower Catch rate due to HP");
        }
        if (Enemy.CurrentHp < Enemy.Hp / 4)
        {
            catchRate *= 2f;
            Debug.Log("Higher Catch rate due to low HP");
        }

        return chance < catchRate;
    }
}
