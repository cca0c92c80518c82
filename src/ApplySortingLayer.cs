/*
 * Stores a sorting-layer ID and a sorting order as serialized settings, each with its own toggle.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ApplySortingLayer : MonoBehaviour
{
	[SerializeField] bool m_applySortingLayer;
	[SerializeField] int m_sortingLayerID;
	[SerializeField] bool m_applySortingOrder;
	[SerializeField] int m_sortingOrder;
}
