/*
 * Pooled target; Close and Disable both deactivate its game object.
 */
using UnityEngine;

public class ReactorTarget : PooledObject
{
    public void Close(bool immediate)
    {
        gameObject.SetActive(false);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
