// Stand-in for the Android platform: Android.Animation. Every animation ends as soon as it starts:
// on the next turn of the UI thread it takes its end value and calls its listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Android.Animation
{
	public interface ITimeInterpolator { }

	public abstract class Animator : Java.Lang.Object
	{
		public interface IAnimatorListener
		{
			void OnAnimationCancel(Animator animation);
			void OnAnimationEnd(Animator animation);
			void OnAnimationRepeat(Animator animation);
			void OnAnimationStart(Animator animation);
		}
		readonly List<IAnimatorListener> listeners = new List<IAnimatorListener>();
		bool pending, canceled;
		public event EventHandler AnimationStart, AnimationEnd;
		public void AddListener(IAnimatorListener listener) => listeners.Add(listener);
		public virtual Animator SetDuration(long duration) => this;
		public void SetInterpolator(ITimeInterpolator value) { }
		public void Start() { if (pending) return; pending = true; canceled = false; Host.Post(() => { if (pending) Run(); }); }
		public void Cancel() { if (!pending) return; canceled = true; listeners.ToList().ForEach(l => l.OnAnimationCancel(this)); Run(); }
		internal void Run()
		{
			pending = false;
			AnimationStart?.Invoke(this, EventArgs.Empty);
			listeners.ToList().ForEach(l => l.OnAnimationStart(this));
			if (!canceled) Finish();
			AnimationEnd?.Invoke(this, EventArgs.Empty);
			listeners.ToList().ForEach(l => l.OnAnimationEnd(this));
		}
		internal abstract void Finish();
	}

	public class ValueAnimator : Animator
	{
		public class AnimatorUpdateEventArgs : EventArgs { public AnimatorUpdateEventArgs(ValueAnimator animation) { Animation = animation; } public ValueAnimator Animation { get; } }
		public interface IAnimatorUpdateListener { void OnAnimationUpdate(ValueAnimator animation); }
		protected float[] values;
		internal ValueAnimator(params float[] values) { this.values = values; }
		public event EventHandler<AnimatorUpdateEventArgs> Update;
		public float AnimatedFraction { get; private set; }
		public Java.Lang.Object AnimatedValue => new Java.Lang.Float(values.Last());
		public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator(values);
		public new ValueAnimator SetDuration(long duration) => this;
		internal override void Finish() { AnimatedFraction = 1; Update?.Invoke(this, new AnimatorUpdateEventArgs(this)); }
	}

	public sealed class ObjectAnimator : ValueAnimator
	{
		readonly Java.Lang.Object target; readonly string property;
		ObjectAnimator(Java.Lang.Object target, string property, float[] values) : base(values) { this.target = target; this.property = property; }
		public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values) => new ObjectAnimator(target, propertyName, values);
		internal override void Finish()
		{
			target.GetType().GetProperty(char.ToUpperInvariant(property[0]) + property.Substring(1))?.SetValue(target, values.Last());
			base.Finish();
		}
	}

	public sealed class AnimatorSet : Animator
	{
		public sealed class Builder : Java.Lang.Object
		{
			readonly AnimatorSet set;
			internal Builder(AnimatorSet set) { this.set = set; }
			public Builder With(Animator anim) { set.items.Add(anim); return this; }
		}
		readonly List<Animator> items = new List<Animator>();
		public Builder Play(Animator anim) { items.Add(anim); return new Builder(this); }
		public void PlayTogether(params Animator[] items) => this.items.AddRange(items);
		public new AnimatorSet SetDuration(long duration) => this;
		internal override void Finish() => items.ForEach(a => a.Run());
	}
}
