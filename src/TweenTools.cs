/*
 * Static presets of Unity keyframes (time, value, optional in/out tangents), each spanning time 0
 * to 1 for building tween curves. Constructors given only time and value leave both tangents at 0,
 * which flattens the curve at those keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class TweenTools : MonoBehaviour
{
      /// <summary>
      /// Starts and ends at 1, dipping to 0.8 at a third and overshooting to 1.2 at two thirds.
      /// </summary>
      public static Keyframe[] GetGrowthBounceFrames ()
      {
            List<Keyframe> frames = new List<Keyframe>();
            frames.Add(new Keyframe(0f, 1f));
            frames.Add(new Keyframe(0.33f, 0.8f));
            frames.Add(new Keyframe(0.66f, 1.2f));
            frames.Add(new Keyframe(1f, 1f));
            return frames.ToArray();
      }

      /// <summary>
      /// Rises from 0 with an out tangent of 3.14, overshoots to 1.2 at 0.8, then settles at 1.
      /// </summary>
      public static Keyframe[] GetBumpFrames ()
      {
            List<Keyframe> frames = new List<Keyframe>();
            frames.Add(new Keyframe(0f, 0f,0f, 3.14f));
            frames.Add(new Keyframe(0.8f, 1.2f));
            frames.Add(new Keyframe(1f, 1f));
            return frames.ToArray();
      }

      /// <summary>
      /// Same steep start, but the second key dips to -0.2 at 0.2 before climbing to 1.
      /// </summary>
      public static Keyframe[] GetBumpOutFrames ()
      {
            List<Keyframe> frames = new List<Keyframe>();
            frames.Add(new Keyframe(0f, 0f, 0f, 3.14f));
            frames.Add(new Keyframe(0.2f, -0.2f));
            frames.Add(new Keyframe(1f, 1f));
            return frames.ToArray();
      }

      /// <summary>
      /// Flat start at 0, overshoot 1.2 at 0.75, flat landing at 1.
      /// </summary>
      public static Keyframe[] GetStampKeys ()
      {
            List<Keyframe> frames = new List<Keyframe>();
            frames.Add(new Keyframe(0f, 0f));
            frames.Add(new Keyframe(0.75f, 1.2f));
            frames.Add(new Keyframe(1f, 1f));
            return frames.ToArray();
      }

      /// <summary>
      /// Only the inner tangents matter: slope 1 leaving the first key and entering the last gives
      /// a straight line.
      /// </summary>
      public static Keyframe[] LinearInterpolation ()
      {
            List<Keyframe> frames = new List<Keyframe>();
            frames.Add(new Keyframe(0f, 0f, 0f, 1f));
            frames.Add(new Keyframe(1f, 1f, 1f, 0f));
            return frames.ToArray();
      }

      /// <summary>
      /// Out tangent 0 at the start eases in; in tangent 1 at the end arrives at full linear speed.
      /// </summary>
      public static Keyframe[] SoftInLinearOut ()
      {
            List<Keyframe> frames = new List<Keyframe>();
            frames.Add(new Keyframe(0f, 0f, 0f, 0f));
            frames.Add(new Keyframe(1f, 1f, 1f, 0f));
            return frames.ToArray();
      }


      /// <summary>
      /// Both inner tangents are 0, so the curve eases in and out.
      /// </summary>
      public static Keyframe[] SoftInSoftOut ()
      {
            List<Keyframe> frames = new List<Keyframe>();
            frames.Add(new Keyframe(0f, 0f, 0f, 0f));
            frames.Add(new Keyframe(1f, 1f,0f,0f));
            return frames.ToArray();
      }
}
