/*
 * Hides TimDrift as soon as any 2D collider enters this trigger.
 */
using UnityEngine;

public class Undrifter : MonoBehaviour
{
    public GameObject TimDrift;

    private void OnTriggerEnter2D(Collider2D other)
    {
        TimDrift.gameObject.SetActive(false);
    }
}
