/*
 * A list item in a scroll view that decides per drag whether to scroll the list or pull its sprite
 * into the scene. A drag that starts mostly vertical pulls the item out; any other drag is
 * forwarded to the parent ScrollRect. MenuDialog.DragItem holds the image being dragged and is
 * shared by all items, so other items ignore drag events while it is set. A dropped sprite becomes
 * a world-space SpriteRenderer "Patch", parented and masked to the 2D collider under the drop
 * point, or destroyed if nothing is hit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuListItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    public Image				ImgItem;
	
	private ScrollRect			_scrollRect;
	bool						_draggingToScene = false;
	GameObject					_patch;
	Transform					_imgParent;
	
	void Start()
	{
		_scrollRect = GetComponentInParent<ScrollRect>();
	}

	public void	Init(Sprite sprite)
	{
		ImgItem.sprite = sprite;
	}

	//-------------------	SCROLL DRAg N DROP ---------------------------
	public void OnPointerDown(PointerEventData eventData)
	{
		MenuDialog md = GetComponentInParent<MenuDialog>();
		if (md.DragItem)
			return ;
		// Touching an item stops any scroll inertia, unless an item is already being dragged.
		_scrollRect.StopMovement();
	}
	
	public void OnBeginDrag(PointerEventData eventData)
	{
		MenuDialog md = GetComponentInParent<MenuDialog>();
		if (md.DragItem)
			return ;
		// A delta of (2, 10) pulls the item out, while (10, 2) scrolls the list; ties go to
		// scrolling.
		if (Mathf.Abs(eventData.delta.y) > Mathf.Abs(eventData.delta.x))
			BeginDrag(eventData);
		else
			this._scrollRect.OnBeginDrag(eventData);
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		MenuDialog md = GetComponentInParent<MenuDialog>();
		// The item that owns the current drag still passes this test.
		if (md.DragItem && md.DragItem != ImgItem)
			return ;
		if (_draggingToScene)
			Drag(eventData);
		else
			this._scrollRect.OnDrag(eventData);
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
		MenuDialog md = GetComponentInParent<MenuDialog>();
		if (md.DragItem && md.DragItem != ImgItem)
			return ;
		if (_draggingToScene)
			EndDrag(eventData);
		else
			this._scrollRect.OnEndDrag(eventData);
	}
	
	void BeginDrag(PointerEventData eventData)
	{
		_draggingToScene = true;
		MenuDialog md = GetComponentInParent<MenuDialog>();
		md.DragItem = ImgItem;
		_imgParent = ImgItem.transform.parent;
		// The image moves under the dialog and keeps its world position, so it leaves the scroll
		// content's hierarchy.
		ImgItem.transform.SetParent(md.transform, true);
		
		_patch = new GameObject();
		_patch.name = "Patch";
		SpriteRenderer sr = _patch.AddComponent<SpriteRenderer>();
		sr.sprite = ImgItem.sprite;
		// The patch follows the pointer in world space at z = -1.
		Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position);
		_patch.transform.position = new Vector3(pos.x, pos.y, -1);
	}
	
	void Drag(PointerEventData eventData)
	{
		Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position);
		_patch.transform.position = new Vector3(pos.x, pos.y, -1);
	}
	
	void EndDrag(PointerEventData eventData)
	{
		_draggingToScene = false;
		MenuDialog md = GetComponentInParent<MenuDialog>();
		md.DragItem = null;
		ImgItem.transform.SetParent(_imgParent, true);
		
		Vector3 pos = Camera.main.ScreenToWorldPoint(eventData.position);
		// A zero-direction ray acts as a point test at the drop position.
		RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.zero, Mathf.Infinity);
		if (hit.collider == null)
		{
			Destroy(_patch.gameObject);
			return ;
		}

		GameObject collided = hit.collider.gameObject;
		Debug.Log("Collided = " + collided);

		SpriteRenderer sr = _patch.GetComponent<SpriteRenderer>();
		// The patch is drawn only inside a sprite mask.
		sr.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
		_patch.transform.position = new Vector3(pos.x, pos.y, -1);
		// The patch keeps its world position when it is parented to the object that was hit.
		_patch.transform.SetParent(collided.transform, true);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
	}
	//------------------------------------------------------------------
}
