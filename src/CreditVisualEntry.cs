/*
 * Holds the two text fields that one credits line fills: job and name.
 */
using UnityEngine;
using UnityEngine.UI;
public class CreditVisualEntry : MonoBehaviour
{
    public Text JobText;
    public Text NameText;
}
