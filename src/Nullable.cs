/*
 * Lets an instance be tested directly as a bool, true when non-null.
 */
using UnityEngine;

public class Nullable
{
    public static implicit operator bool(Nullable o)
    {
        return o != null;
    }
}
