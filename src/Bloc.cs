/*
 * A component whose Start and Update hooks are empty.
 */
using UnityEngine;

public class Bloc : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

}
