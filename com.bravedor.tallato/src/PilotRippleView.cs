/*
 * Fills the view with a color by growing a circle out from a given point, then keeps that color as
 * the background. pilotRippleAt stores the center and color and either sets the background at once
 * or starts an animator set that grows Radius and raises RippleAlpha together over 350 ms. Each of
 * those setters rebuilds the paint and invalidates, and OnDraw draws the circle only while the
 * animation runs. A call made before the view is attached is stored and replayed from
 * OnSizeChanged, which also sets maxRadius to the view's diagonal.
 */
using System;
using Android.Util;
using Android.Views;
using Android.Content;
using Android.Views.Animations;
using Android.Animation;
using Android.Graphics;

namespace com.bravedor.tallato
{
	public class PilotRippleView : View
	{
		public PilotRippleView (Context context): this(context, null)
		{
		}
		
		public PilotRippleView (Context context, IAttributeSet attrs): this(context, attrs, 0)
		{
		}
		
		public PilotRippleView (Context context, IAttributeSet attrs, int defStyle): base(context, attrs, defStyle)
		{
			init();
		}

		int pendingX;
		int pendingY;
		Android.Graphics.Color pendingColor;
		bool pending;

		protected override void OnSizeChanged(int w, int h, int oldw, int oldh) 
		{
			base.OnSizeChanged(w, h, oldw, oldh);
			// The diagonal is the farthest any point can be from a corner; a 300x400 view gives
			// 500.
			this.maxRadius = (float) Math.Sqrt(w * w + h * h);
			if (!pending) return;
			pending = false;
			// The stored call is replayed as animated, as only animated calls are deferred.
			pilotRippleAt(pendingX, pendingY, pendingColor, true);
		}

		public Android.Graphics.Color adjustAlpha(Android.Graphics.Color color, float factor) 
		{
			// Scales only the alpha; A 255 with factor 0.5 gives 127.5, which Math.Round turns
			// into 128.
			int alpha = (int) Math.Round(color.A * factor);
			int red = color.R;
			int green = color.G;
			int blue = color.B;
			return Android.Graphics.Color.Argb(alpha, red, green, blue);
		}

		float centerX;
		float centerY;
		float alpha;
		float density;
		float radius;
		float maxRadius;
		Android.Graphics.Color rippleColor;

		bool isAnimating;

		RadialGradient radialGradient;
		Paint paint;

		public float Radius 
		{
			get { return radius; }
			set 
			{
				radius = value;
				ripplePaint();
				Invalidate();
			}
		}

		public float RippleAlpha 
		{
			get { return alpha; }
			set 
			{
				this.alpha = value;
				ripplePaint();
				Invalidate();
			}
		}

		protected override void OnLayout (bool changed, int left, int top, int right, int bottom) 
		{
			base.OnLayout(changed, left, top, right, bottom);
		}

		Path path = new Path();
		protected override void OnDraw(Canvas canvas) 
		{
			base.OnDraw(canvas);
			if (!isAnimating) {
				return;
			}
			// The layout editor preview draws no ripple.
			if (IsInEditMode) {
				return;
			}
			// Clip to shape bounds.
			canvas.Save(SaveFlags.Clip);
			path.Reset();
			this.path.AddCircle(centerX, centerY, radius, Path.Direction.Cw);
			canvas.ClipPath(path);
			canvas.Restore();
			// Draw ripple on top.
			canvas.DrawCircle(centerX, centerY, radius, paint);
		}

		public void pilotRippleAt(int x, int y, Android.Graphics.Color rippleColor, bool animated) 
		{
			this.rippleColor = rippleColor;
			this.alpha = 255;
			centerX = (int) x;
			centerY = (int) y;

			if (isAnimating) 
			{
				// A running animation is cancelled before a new ripple replaces it.
				animator.Cancel();
			}

			if (!animated) 
			{
				// The non-animated path sets the final color straight away, with no circle drawn.
				this.SetBackgroundColor(this.rippleColor);
				return;
			}

			if (!this.IsAttachedToWindow) 
			{
				pending = true;
				pendingX = x;
				pendingY = y;
				pendingColor = rippleColor;
				return;
			}

			// The end radius is the larger of the center's distance from the top-left corner and
			// the diagonal; for center (100,100) in a 300x400 view this is 500, so the circle
			// covers the whole view.
			float endRadius = (float) Math.Max(Math.Sqrt(Math.Pow(centerX, 2) + Math.Pow(centerY, 2)), this.maxRadius);

			animator = new AnimatorSet();
			animator.SetDuration(350);
			animator.SetInterpolator(new AccelerateDecelerateInterpolator());
			animator.AnimationStart += (sender, e) => 
			{
				isAnimating = true;
			};

			animator.AnimationEnd += (sender, e) => 
			{
				isAnimating = false;
				this.SetBackgroundColor(this.rippleColor);
			};

			// The circle starts at 50 dp; at density 2 that is 100 px.
			ValueAnimator radiusAnimator = ValueAnimator.OfFloat(dp(50), endRadius);
			ValueAnimator alphaAnimatior = ValueAnimator.OfFloat(0.5f, 1f);
			radiusAnimator.Update += (sender, e) => 
			{
				Radius = (float) e.Animation.AnimatedValue;
			};

			alphaAnimatior.Update += (sender, e) => 
			{
				RippleAlpha = (float) e.Animation.AnimatedValue;
			};
			animator.Play(radiusAnimator).With(alphaAnimatior);

			animator.Start();

		}

		void init() 
		{
			density = Context.Resources.DisplayMetrics.Density;
			paint = new Paint(PaintFlags.AntiAlias);
			paint.Alpha = 100;
		}

		int dp(int dp) 
		{
			// Adding 0.5 before truncating rounds to the nearest pixel; 50 dp at density 1.5 gives
			// 75.5, stored as 75.
			return (int)(dp * density + .5f);
		}

		void ripplePaint() 
		{
			// With radius 0 or less the paint is left unchanged.
			if (radius > 0) 
			{
				radialGradient = new RadialGradient(centerX, centerY, radius, 
					rippleColor, adjustAlpha(rippleColor, this.alpha), Shader.TileMode.Mirror);
				paint.Color = rippleColor;
			}
		}

		AnimatorSet animator;
	}
}
