/*
 * Holds a single GameObject reference in one public field.
 */
using UnityEngine;

public class InstantiateOnAwake : MonoBehaviour
{
    public GameObject go;

}
