using System.Collections.Generic;
using UnityEngine;

public class EyeRoot : MonoBehaviour
{
    public SpriteRenderer EyesSpriteRenderer;
    public List<Sprite> Eyes;
	
	public void SetEye(int eyeId, bool isRandom = false)
	{
        if(isRandom)
        {
            // Grab only the available sprites
            List<int> availableSprites = new List<int>();
            for (int i = 0; i < Eyes.Count; i++)
            {
                // We check if either we own the sprite, or it's the sprite 0, which we don't need to be bought to use
                bool ownSprite = ((i == 0) || CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool("Eyes_" + $"{i:D3}"));
                if (ownSprite)
                {
                    availableSprites.Add(i);
                }
            }
            eyeId = availableSprites[Mathf.Min((int)(Random.value * availableSprites.Count), availableSprites.Count - 1)];
        }

        EyesSpriteRenderer.sprite = Eyes[eyeId];
	}

    public void SetColor(Color eyeColor)
    {
        EyesSpriteRenderer.color = eyeColor;
    }
	
}
