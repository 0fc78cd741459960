using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A grid cell, by column and row, that fires its event and snaps an object to itself when created.
/// </summary>
[System.Serializable]
public class GridPoint
{
    public int ColNum;
    public int RowNum;
    public UnityEvent OnPointCreate;
    public GameObject ObjectToSnapToThisPosition;
}
