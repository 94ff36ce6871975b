/*
 * Exception type that carries only a message, handed unchanged to System.Exception.
 */
#region Using Directives

using System;

#endregion

public class UTItemException:System.Exception
{
    public UTItemException(System.String msg):base(msg)
    {
    }
}
