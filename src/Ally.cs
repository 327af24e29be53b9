using UnityEngine;

/// <summary>
/// Marks the ally's battle object, so that an EnemySoundWave knows what it hit.
/// </summary>
public class Ally : MonoBehaviour
{
}
