/*
 * Moves an entering collider carrying PlayerMovement to TargetPos; other colliders are ignored.
 */
using UnityEngine;

public class Warp : MonoBehaviour
{
    public Transform TargetPos;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.GetComponent<PlayerMovement>() != null)
        {
            other.transform.position = TargetPos.position;
        }
    }
}
