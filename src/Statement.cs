/*
 * Serializable pair of a text line and its speaker name.
 */
using UnityEngine;

[System.Serializable]
public class Statement
{
    public string text;
    public string speaker;
}
