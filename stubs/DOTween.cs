// Stand-in for DOTween (namespace DG.Tweening): the linear tweens that src/ starts, advanced by the engine
// stand-in once a frame in game time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback ();
	public enum Ease { Linear }
	public enum RotateMode { Fast, FastBeyond360 }

	public class Tweener {
		public TweenCallback onComplete;
		internal Transform target;
		internal Vector3 from, to;
		internal bool rotate;
		internal float duration, elapsed;
		internal int loops = 1;
		public Tweener SetEase (Ease ease) => this;
		public Tweener SetLoops (int loops) {
			this.loops = loops;
			return this;
		}
	}

	public static class DOTween {
		internal static List<Tweener> tweens = new List<Tweener> ();
		internal static Tweener start (Transform target, Vector3 from, Vector3 to, float duration, bool rotate) {
			var t = new Tweener { target = target, from = from, to = to, duration = duration, rotate = rotate };
			tweens.Add (t);
			return t;
		}
		/// <summary>A tween whose object is gone stops without its callback; one with loops −1 starts again.</summary>
		internal static void step (float dt) {
			tweens.RemoveAll (t => !t.target);
			foreach (var t in tweens.ToList ()) {
				t.elapsed += dt;
				var k = Math.Min (t.elapsed / t.duration, 1);
				var v = t.from + (t.to + -t.from) * k;
				if (t.rotate) t.target.localEulerAngles = v; else t.target.localPosition = v;
				if (k < 1) continue;
				if (t.loops == -1) t.elapsed = 0;
				else {
					tweens.Remove (t);
					t.onComplete?.Invoke ();
				}
			}
		}
	}

	public static class ShortcutExtensions {
		public static Tweener DOLocalMove (this Transform t, Vector3 to, float duration, bool snapping) => DOTween.start (t, t.localPosition, to, duration, false);
		public static Tweener DOLocalRotate (this Transform t, Vector3 to, float duration, RotateMode mode) => DOTween.start (t, t.localEulerAngles, to, duration, true);
		/// <summary>Stops the transform's tweens without completing them.</summary>
		public static void DOKill (this Transform t, bool complete) => DOTween.tweens.RemoveAll (w => w.target == t);
	}
}
