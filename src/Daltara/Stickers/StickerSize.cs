/*
 * Sticker sizes Small, Medium and Large in the Daltara.Stickers namespace.
 */
using UnityEngine;

namespace Daltara.Stickers
{
    [System.Serializable]
    public enum StickerSize
    {
        Small,
        Medium,
        Large
    };
}
