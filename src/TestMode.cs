using UnityEngine;

/// <summary>
/// Enum used in test modes
/// </summary>
public enum VMaxTestModeType { Test_Mode_Not_Available, Test_Mode_via_ADVID, Test_Mode_via_ID_FROM_NETWORKS, Test_Mode_via_ID_FOR_ALL_DEVICES }

/// <summary>
/// VMax test mode.
/// </summary>
public class VMaxTestMode : ScriptableObject
{
    /// <summary>
    /// HideInInspector keeps both fields out of the default inspector, but they are still
    /// serialized.
    /// </summary>
    [HideInInspector]
    public VMaxTestModeType mode;
    [HideInInspector]
    public string deviceIDFAList;
}
