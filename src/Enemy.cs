/*
 * Battle target that supplies where a hat lands, defaulting to its own transform.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public Transform HatPosition;

    void Awake()
    {
        if (HatPosition == null)
        {
            HatPosition = transform;
        }
    }

    public void TakeDamage()
    {
    }
}
