#region using 
using UnityEngine;
#endregion using

/**
 * Singleton Scriptable Object Base Class
 * Singletonのガワクラス
 */
public class DataClassBase : ScriptableObject
{
    public int DATA_VERSION;
}

/// <summary>
/// Lets an instance be used as a bool: true when not null, as in if (obj).
/// </summary>
public class Nullable
{
    public static implicit operator bool(Nullable o)
    {
        return o != null;
    }
}
