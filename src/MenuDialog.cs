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
		foreach (var obj in Sprites)
		{
			var customText = Instantiate(CustoItemPrefab);
			customText.GetComponentInChildren<Image>().sprite = obj;
			customText.GetComponent<RectTransform>().SetParent(Content);
		}
	}
}
