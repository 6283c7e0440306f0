/*
 * Serializable records that pair a fire or ice object with a 2D position and a flag.
 */
using UnityEngine;

[System.Serializable]
public class Firee
{
    public GameObject Fire;
    public Vector2 FirePosition;
    public bool IsEnemyValid;
}

[System.Serializable]
public class Icee
{
    public GameObject Ice;
    public Vector2 IcePosition;
    public bool IsInputValid;
}
