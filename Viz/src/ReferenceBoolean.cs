/*
 * Holds one public bool in an object that starts true, so every holder of the same instance sees
 * each change.
 */
#region Using Directives


#endregion

public class ReferenceBoolean
{
    /// <summary> Basic constructor
    /// 
    /// </summary>
    public ReferenceBoolean()
    {
        boolean = true;
    }

    #region Private / Protected Instance Variables

    public bool boolean;

    #endregion
}
