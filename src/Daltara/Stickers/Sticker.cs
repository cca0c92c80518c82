/*
 * Data for one sticker: name, frame rate, repetition count, index, sequence flag and frame
 * textures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Daltara.Stickers
{
	public class Sticker : ScriptableObject
	{
		/// <summary>
		/// Copies another sticker's data, renaming this asset to match and taking the given index;
		/// Frames then refers to the same list rather than a copy.
		/// </summary>
		public void CopyFrom(Sticker sticker, int i)
		{
			base.name = sticker.Name;
			this.Name = sticker.Name;
			this.Fps = sticker.Fps;
			this.Repetitions = sticker.Repetitions;
			this.Index = i;
			this.Sequence = sticker.Sequence;
			this.Frames = sticker.Frames;
		}

		public string Name;

		public int Fps = 15;

		public int Repetitions;

		public int Index;

		public bool Sequence;

		public List<Texture2D> Frames;
	}
}
