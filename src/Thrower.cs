/*
 * Rocks _rotateTransform about z, with angle = sin(t) × ThrowRotation degrees and t restarting at
 * 0 on each enable.
 */
using UnityEngine;

public class Thrower : MonoBehaviour
{
    public Transform _rotateTransform;

    public float ThrowRotation = 10.0f;
    public float ThrowSpeed = 0.8f;

    private float _throwTime;

    private void OnEnable()
    {
        _throwTime = 0f;
    }

    private void Update()
    {
        // At ThrowSpeed 0.8 one full swing takes 2π/0.8 ≈ 7.9 s.
        _throwTime += Time.deltaTime * ThrowSpeed;
        float zRotation = Mathf.Sin(_throwTime) * ThrowRotation;
        _rotateTransform.localRotation = Quaternion.Euler(0, 0, zRotation);
    }
}
