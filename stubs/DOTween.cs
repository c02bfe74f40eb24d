// Stand-in for DOTween (written from this game's callers; not the library).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T x);

    // Default eases out (quadratic).
    public enum Ease { Default, Linear, InSine, OutSine }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed, pos, at;
        internal Ease ease;
        internal int loops = 1, loopsDone, frame;
        internal bool started, paused, done;
        internal System.Action onComplete, begin;
        internal System.Action<float> apply;

        internal Tween(object target, float duration, System.Action begin, System.Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            DOTween.Add(this);
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        // Moves to a time within one loop; the first call captures the start values.
        internal virtual void Goto(float time)
        {
            if (!started)
            {
                started = true;
                begin();
            }
            pos = time;
            float p = duration > 0 ? Mathf.Clamp01(time / duration) : 1;
            apply(p >= 1 ? 1 : Eval(p));
        }

        internal virtual void Rewind()
        {
            if (started)
            {
                Goto(0);
            }
        }

        internal void Step(float dt)
        {
            elapsed += dt;
            while (elapsed >= duration)
            {
                Goto(duration);
                if (loops >= 0 && ++loopsDone >= loops)
                {
                    Finish(true);
                    return;
                }
                if (duration <= 0)
                {
                    return;
                }
                elapsed -= duration;
                Rewind();
            }
            Goto(elapsed);
        }

        internal void Finish(bool withCallbacks)
        {
            done = true;
            if (withCallbacks && onComplete != null)
            {
                onComplete();
            }
        }

        float Eval(float p) => ease switch
        {
            Ease.Linear => p,
            Ease.InSine => 1 - Mathf.Cos(p * Mathf.PI / 2),
            Ease.OutSine => Mathf.Sin(p * Mathf.PI / 2),
            _ => p * (2 - p),
        };
    }

    public class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        float lastAt;

        internal Sequence() : base(null, 0, null, null)
        {
        }

        public Sequence Append(Tween t)
        {
            lastAt = duration;
            return Join(t);
        }

        // Runs alongside the last appended part.
        public Sequence Join(Tween t)
        {
            DOTween.tweens.Remove(t);
            t.at = lastAt;
            items.Add(t);
            duration = Mathf.Max(duration, lastAt + t.duration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        public Sequence OnComplete(System.Action action)
        {
            onComplete = action;
            return this;
        }

        public Sequence SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        internal override void Goto(float time)
        {
            started = true;
            pos = time;
            foreach (Tween t in items)
            {
                float local = time >= duration ? t.duration : Mathf.Min(time - t.at, t.duration);
                if (local >= 0 && (!t.started || local != t.pos))
                {
                    t.Goto(local);
                }
            }
        }

        internal override void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].Rewind();
            }
            pos = 0;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenUpdater updater;

        public static Sequence Sequence() => new Sequence();

        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return new Tween(null, duration, () => from = getter(), p => setter(Lerp(from, endValue, p)));
        }

        internal static float Lerp(float a, float b, float p) => p >= 1 ? b : a + (b - a) * p;

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p) => p >= 1 ? b : Vector3.LerpUnclamped(a, b, p);

        internal static void Add(Tween t)
        {
            if (!updater)
            {
                // Tweens left from a destroyed world are dropped with it.
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenUpdater>();
            }
            // Starts on the frame after this one.
            t.frame = Time.frameCount;
            tweens.Add(t);
        }
    }

    internal class DOTweenUpdater : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween t in DOTween.tweens.ToArray())
            {
                if (!t.done && !t.paused && t.frame < Time.frameCount)
                {
                    t.Step(Time.deltaTime);
                }
            }
            DOTween.tweens.RemoveAll(t => t.done);
        }
    }

    public static class DOTweenExtensions
    {
        public static void Restart(this Tween t)
        {
            if (t == null || t.done)
            {
                return;
            }
            t.Rewind();
            t.elapsed = 0;
            t.loopsDone = 0;
            t.paused = false;
        }

        public static void Pause(this Tween t)
        {
            if (t != null)
            {
                t.paused = true;
            }
        }

        public static void Play(this Tween t)
        {
            if (t != null)
            {
                t.paused = false;
            }
        }

        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (t == null || t.done)
            {
                return;
            }
            t.Goto(t.duration);
            t.Finish(withCallbacks);
        }

        public static bool IsPlaying(this Tween t) => t != null && !t.done && !t.paused;

        public static void DOKill(this Component target)
        {
            foreach (Tween t in DOTween.tweens)
            {
                if (t.target == (object)target)
                {
                    t.done = true;
                }
            }
        }

        public static Tween DOScale(this Transform tr, float endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tween(tr, duration, () => from = tr.localScale, p => tr.localScale = DOTween.Lerp(from, Vector3.one * endValue, p));
        }

        public static Tween DOLocalMove(this Transform tr, Vector3 endValue, float duration, bool snapping)
        {
            Vector3 from = Vector3.zero;
            return new Tween(tr, duration, () => from = tr.localPosition, p =>
            {
                Vector3 v = DOTween.Lerp(from, endValue, p);
                tr.localPosition = snapping ? new Vector3(System.MathF.Round(v.x), System.MathF.Round(v.y), System.MathF.Round(v.z)) : v;
            });
        }

        public static Tween DOShakeScale(this Transform tr, float duration, float strength, int vibrato, float randomness = 90)
        {
            // Alternating offsets; randomness (0..180) shrinks or flips each axis at random.
            float r = randomness / 90;
            return Wiggle(tr, duration, vibrato, k => new Vector3(1 - r * Random.value, 1 - r * Random.value, 1 - r * Random.value) * (k % 2 == 1 ? strength : -strength));
        }

        public static Tween DOPunchScale(this Transform tr, Vector3 punch, float duration, int vibrato)
        {
            return Wiggle(tr, duration, vibrato, k => punch * (k % 2 == 1 ? 1 : -1));
        }

        public static Tween DOFade(this Graphic g, float endValue, float duration)
        {
            float from = 0;
            return new Tween(g, duration, () => from = g.color.a, p =>
            {
                Color c = g.color;
                c.a = DOTween.Lerp(from, endValue, p);
                g.color = c;
            });
        }

        public static Tween DOFillAmount(this Image image, float endValue, float duration)
        {
            float from = 0;
            return new Tween(image, duration, () => from = image.fillAmount, p => image.fillAmount = DOTween.Lerp(from, endValue, p));
        }

        // Scale offsets through vibrato-per-second decaying keys, ending back on the start scale.
        static Tween Wiggle(Transform tr, float duration, int vibrato, System.Func<int, Vector3> key)
        {
            int n = System.Math.Max(1, (int)(vibrato * duration + 0.5f));
            Vector3[] keys = new Vector3[n + 2];
            Vector3 from = Vector3.zero;
            return new Tween(tr, duration, () =>
            {
                from = tr.localScale;
                for (int k = 1; k <= n; k++)
                {
                    keys[k] = key(k) * (1 - (k - 1f) / n);
                }
            }, p =>
            {
                float s = p * (n + 1);
                int i = System.Math.Min((int)s, n);
                tr.localScale = p >= 1 ? from : from + Vector3.LerpUnclamped(keys[i], keys[i + 1], s - i);
            });
        }
    }
}
