/*
 * Marks an instance that belongs to the PoolManager: it is deactivated when done (see
 * AutoDestrucTimer, ReactorTarget) and the pool re-activates it for the next use.
 */
using UnityEngine;

public class PooledObject : MonoBehaviour
{
}
