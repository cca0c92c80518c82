/*
 * Fills Content with one instantiated item per sprite in Sprites, each showing that sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuDialog : MonoBehaviour
{
	[HideInInspector] public Image DragItem;

	public GameObject CustoItemPrefab;
	public RectTransform Content;

	public List<Sprite> Sprites = new List<Sprite>();
	// Use this for initialization
	void Start ()
	{
		foreach (var sprite in Sprites)
		{
			var customItem = Instantiate(CustoItemPrefab);
			customItem.GetComponentInChildren<Image>().sprite = sprite;
			// Parenting after instantiation places the item under the scroll content.
			customItem.GetComponent<RectTransform>().SetParent(Content);
		}
	}
}
