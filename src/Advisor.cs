using UnityEngine;

// [System.Serializable] used so can be displayed in inspector panel
[System.Serializable]
public class Advisor
{
    /// <summary>
    /// Plain serializable data; nothing here limits the range of either int.
    /// </summary>
    public int AdvisorType;
    public int PerformingWhichTask;
}
