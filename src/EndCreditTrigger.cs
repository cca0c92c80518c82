using UnityEngine;

public class EndCreditTrigger : MonoBehaviour, IJumperCollider
{
	// Use this for initialization
	void Start ()
    {
	}
		
	// Update is called once per frame
	void Update ()
    {
	}

    public void OnCollid(Player player)
    {
        player.OnEndCredit();
    }
}
