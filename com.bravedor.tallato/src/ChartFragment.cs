/*
 * Draws a horizontally scrolling bar chart from a GraphDataCollection, with a y-axis of level
 * labels, matching grid rows and a peak marker raised to the peak's height. OnCreateView inflates
 * the layout and builds the y-axis through fillY. It then attaches an adapter whose view holders
 * size each bar and animate two clipped drawables, and scrolls to the last item. Scrolling reports
 * the last visible item through LastVisibleDataIndexChanged, and setting PeakValue or PeakText
 * updates the marker, which waits until the y-axis has a height. Data must be set before the view
 * is created; a small extension also yields every nth element of a sequence.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Support.V4.App;
using Android.OS;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using Android.Support.V7.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Animation;
using Android.Views.Animations;
using Android.Content.Res;

namespace com.bravedor.tallato
{
	/// <summary>
	/// Graph chart fragment.
	/// </summary>
    public class ChartFragment : Android.Support.V4.App.Fragment
    {
		/// <summary>
		/// y holds the axis label cells and ygrid the grid rows; fillY fills both once, with
		/// weights measured against the data's MaxValue.
		/// </summary>
		LinearLayout y, ygrid;
		RecyclerView content;
		LinearLayoutManager contentLayoutManager;
		TextView peakText;
		View peakContainer;
		IInterpolator interpolator = new AccelerateDecelerateInterpolator();
		/// <summary>
		/// Bound to the main looper so the delayed retries of updatePeakValue run on the UI thread.
		/// </summary>
		Handler handler = new Handler(Looper.MainLooper);
		double peakValue;
		string peakTxt = "";

		/// <summary>
		/// Gets or sets the last item index previously visible.
		/// </summary>
		/// <value>The last item index.</value>
		public int LastVisibleDataIndex { get; set; }

		/// <summary>
		/// Sets the last visibile index changed delegate.
		/// </summary>
		/// <value>The last visibile index changed delegate.</value>
		public Action<int> LastVisibleDataIndexChanged { get; set; }

		/// <summary>
		/// Gets or sets the peak value.
		/// </summary>
		/// <value>The peak value.</value>
		public double PeakValue
		{
			get
			{
				return peakValue;
			}
			set
			{
				// Assigning the same value again does not restart the marker animation; a value
				// set before the view exists is only stored and is applied by OnCreateView.
				if (peakValue == value) return;
				peakValue = value;

				updatePeakValue();
			}
		}

		/// <summary>
		/// Gets or sets the peak value text.
		/// </summary>
		/// <value>The peak text.</value>
		public string PeakText
		{
			get
			{
				return peakTxt;
			}
			set
			{
				if (peakTxt == value) return;
				peakTxt = value;

				updatePeakText();
			}
		}

		/// <summary>
		/// Gets or sets the graph data.
		/// </summary>
		/// <value>The data collection.</value>
		public GraphDataCollection Data { get; set; }

		public ChartFragment()
		{
			// -1 means nothing reported yet, so the first scroll check fires
			// LastVisibleDataIndexChanged for any position, including 0.
			LastVisibleDataIndex = -1;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.Chart, container, false);

			content = view.FindViewById<RecyclerView>(Resource.Id.content);
            this.y = view.FindViewById<LinearLayout>(Resource.Id.y);
            ygrid = view.FindViewById<LinearLayout>(Resource.Id.ygrid);

            peakContainer = view.FindViewById(Resource.Id.peakcontainer);
            peakText = view.FindViewById<TextView>(Resource.Id.peaktext);

            // Needs the y and ygrid layouts found above; it appends cells, so it runs once per
            // created view.
            fillY(this.y, ygrid, Data);

			contentLayoutManager = new LinearLayoutManager(container.Context, LinearLayoutManager.Horizontal, false);
			content.SetLayoutManager(contentLayoutManager);
			content.SetAdapter(new ChartBarItemAdapter(Data));
			// Opens on the last item so the most recent data is in view.
			content.ScrollToPosition(Data.DataCollection.Count - 1);

			ygrid.SetLayerType(LayerType.Software, null);

			// Every scroll re-checks the last visible position; the dx and dy values are ignored.
			content.AddOnScrollListener(new RecyclerListener
			    {
			        Scroll = (x, y) => 
                    {
                        updateLastVisibleIndex();
                    }
			    });

			view.ApplyFont(Resource.Id.peaktext, 300, TypefaceStyle.Normal);

			// Applies text and peak values that may have been set before these views existed.
			updatePeakText();
			updatePeakValue();

			return view;
		}

		private void updateLastVisibleIndex()
		{
			// Before OnCreateView there is no layout manager, so nothing is reported.
			if (contentLayoutManager == null) return;

			// The adapter position of the last item at least partly on screen; the delegate fires
			// only when it changes.
			var v = contentLayoutManager.FindLastVisibleItemPosition();
			if (v == LastVisibleDataIndex) return;

			LastVisibleDataIndex = v;

			if (LastVisibleDataIndexChanged != null)
			{
				LastVisibleDataIndexChanged(LastVisibleDataIndex);
			}
		}

        /// <summary>
        /// One item per entry in DataCollection; all per-item work is done by
        /// ChartBarItemViewHolder.BindView.
        /// </summary>
        private class ChartBarItemAdapter : RecyclerView.Adapter
        {
            GraphDataCollection collection;

            public ChartBarItemAdapter(GraphDataCollection coll)
            {
                collection = coll;
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ChartItem, parent, false);
                return new ChartBarItemViewHolder(view);
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var cell = holder as ChartBarItemViewHolder;
                // Holders of any other type are left unbound.
                if (cell == null) return;
                   
                cell.BindView(collection, position);
            }

            public override int ItemCount
            {
                get
                {
                    return collection.DataCollection.Count;
                }
            }
        }

        private class ChartBarItemViewHolder : RecyclerView.ViewHolder
        {
            IInterpolator interpolator = new AccelerateDecelerateInterpolator();
            Color normalTextColor = Color.ParseColor("#636660");
            Color selectedTextColor = Color.ParseColor("#D12420");

            public ChartBarItemViewHolder(View itemView) : base(itemView)
            {
            }

            public void BindView(GraphDataCollection coll, int position)
            {
                var data = coll.DataCollection[position];

                // Bar heights are fractions of MaxValue, e.g. Value 30 with MaxValue 120 gives
                // 0.25; when MaxValue is 0 or less both stay 0 instead of dividing by zero.
                float value = 0;
                float valueb = 0;
                if (coll.MaxValue > 0)
                {
                    value = (float)(data.Value / coll.MaxValue);
                    valueb = (float)(data.ValueBrewed / coll.MaxValue);
                }

                // Width left for bars: the screen width minus the space reserved on the left for
                // the y-axis.
                var totalw = ItemView.Context.Resources.DisplayMetrics.WidthPixels
                             - ItemView.Context.Resources.GetDimensionPixelSize(Resource.Dimension.ChartLeftSpace);

                var space = ItemView.Context.Resources.GetDimensionPixelSize(Resource.Dimension.ChartBarWidthSpace);
                var min = ItemView.Context.Resources.GetDimensionPixelSize(Resource.Dimension.ChartBarMinWidth);

                // GroupingFactor items share that width, e.g. 1000 px over 10 gives 100 px per
                // item, and a spacing of 10 px leaves an 80 px bar; a bar narrower than the
                // minimum is widened to it.
                var itemw = totalw / coll.GroupingFactor;
                var barw  = itemw - 2 * space;
                if (barw < min) 
                    barw = min;

                var lp = ItemView.LayoutParameters;
                if (lp != null)
                {
                    lp.Width = itemw;
                    ItemView.LayoutParameters = lp;
                }

                var bar = ItemView.FindViewById(Resource.Id.graph_bar) as View;
                var barbrewed = ItemView.FindViewById(Resource.Id.graph_barbrewed) as View;
                var labs = ItemView.FindViewById(Resource.Id.graph_label_container) as View;
                var container = ItemView.FindViewById(Resource.Id.graph_multilabel_container)  as View;
                var labelu = ItemView.FindViewById(Resource.Id.graph_label_u) as TextView;
                var labeld = ItemView.FindViewById(Resource.Id.graph_label_d) as TextView;
                var label  = ItemView.FindViewById(Resource.Id.graph_label) as TextView;

                lp = bar.LayoutParameters as ViewGroup.LayoutParams;
                if (lp != null)
                {
                    lp.Width = barw;
                    bar.LayoutParameters = lp;
                }

                lp = barbrewed.LayoutParameters as ViewGroup.LayoutParams;
                if (lp != null)
                {
                    lp.Width = barw;
                    barbrewed.LayoutParameters = lp;
                }

                // Holders are recycled, so text left from another position is cleared first.
                label.Text = "";
                labelu.Text = "";
                labeld.Text = "";

                // Zero or one label uses the single-label container; two or more switch to the
                // two-line container, which shows only the first two.
                labs.Visibility = data.Labels.Length < 2
                    ? ViewStates.Visible
                    : ViewStates.Gone;

                container.Visibility = data.Labels.Length > 1
                    ? ViewStates.Visible
                    : ViewStates.Gone;

                if (data.Labels.Length > 1)
                {
                    labelu.Text = data.Labels[0];
                    labeld.Text = data.Labels[1];
                }
                else if (data.Labels.Length > 0)
                {
                    label.Text = data.Labels[0];
                }

                // The current item's labels use the selected colour, all others the normal one.
                label.SetTextColor(data.IsCurrent ? selectedTextColor : normalTextColor);
                labelu.SetTextColor(data.IsCurrent ? selectedTextColor : normalTextColor);
                labeld.SetTextColor(data.IsCurrent ? selectedTextColor : normalTextColor);

				ItemView.ApplyFont(Resource.Id.graph_label_u, 300, TypefaceStyle.Normal);
				ItemView.ApplyFont(Resource.Id.graph_label, 300, TypefaceStyle.Normal);
				ItemView.ApplyFont(Resource.Id.graph_label_d, 700, TypefaceStyle.Normal);

                // Each bar view gets its drawable on first bind and reuses it on later binds; the
                // brewed bar uses a second colour.
                var bd = bar.Background as ChartBarItemDrawable;
                if (bd == null)
                {
                    bd = new ChartBarItemDrawable(Color.ParseColor("#D12420"));
                    bar.Background = bd;
                }

                var bdb = barbrewed.Background as ChartBarItemDrawable;
                if (bdb == null)
                {
                    bdb = new ChartBarItemDrawable(Color.ParseColor("#731D1B"));
                    barbrewed.Background = bdb;
                }
            
                // Each bind restarts both bars from zero height and grows them to full scale over
                // 300 ms, scaling about a pivot at two thirds of the screen height.
                bar.ScaleY = barbrewed.ScaleY = 0;
                bar.ClearAnimation();
                barbrewed.ClearAnimation();
                bar.PivotY = bar.Context.Resources.DisplayMetrics.HeightPixels * 2 / 3;
                barbrewed.PivotY = barbrewed.Context.Resources.DisplayMetrics.HeightPixels * 2 / 3;
                bar.Animate().ScaleY(1).SetDuration(300).SetInterpolator(interpolator).Start();
                barbrewed.Animate().ScaleY(1).SetDuration(300).SetInterpolator(interpolator).Start();
                // Setting Value recomputes the clip area and redraws the drawable.
                bd.Value = value;
                bdb.Value = valueb;
            }
        }

        /// <summary>
        /// A solid colour drawable that paints only the bottom part of its bounds, sized by Value
        /// as a fraction of the height.
        /// </summary>
        private class ChartBarItemDrawable : ColorDrawable
        {
            float val;
            /// <summary>
            /// The last bounds are kept so a change of Value can recompute the clip area without a
            /// new SetBounds call.
            /// </summary>
            int lastl, lastr, lastt, lastb;
            Rect altBounds;

            public ChartBarItemDrawable(Android.Graphics.Color color)
            {
                Color = color;
                altBounds = new Rect();
            }

            public float Value
            {
                get
                {
                    return val;
                }
                set
                {
                    val = value;
                    internalSetBounds();
                    InvalidateSelf();
                }
            }

            public override void Draw(Canvas canvas)
            {
                canvas.Save();
                canvas.ClipRect(altBounds);
                base.Draw(canvas);
                canvas.Restore();
            }

            public override void SetBounds(int left, int top, int right, int bottom)
            {
                base.SetBounds(left, top, right, bottom);
                lastl = left;
                lastr = right;
                lastt = top;
                lastb = bottom;
                internalSetBounds();
            }

            void internalSetBounds()
            {
                // E.g. top 0, bottom 400 and Value 0.25 give a height of 100 and a clip rectangle
                // from 300 to 400, the bottom quarter.
                var height = (int)((lastb - lastt) * Value);
                altBounds.Set(lastl, lastb - height, lastr, lastb);
            }
        }

        /// <summary>
        /// Adds one axis cell and one grid row per y level, each weighted by the span up to the
        /// next level, or up to MaxValue for the last one. E.g. levels 0, 50 and 100 with MaxValue
        /// 120 give weights 50, 50 and 20.
        /// </summary>
        void fillY(LinearLayout lv, LinearLayout lvgrid, GraphDataCollection coll)
        {
            var inflater = LayoutInflater.From(lv.Context);

            var vals = coll.YAxisLevels;

            double prevv = 0;
            List<View> views = new List<View>();
            List<View> viewsgrid = new List<View>();
            for (int i = 0; i < vals.Count; i++)
            {
                var item = vals[i];
                var itemv = i < vals.Count - 1
                    ? vals[i+1].Value
                    : coll.MaxValue;

                var itemroot = inflater.Inflate(Resource.Layout.ChartItemY, null);
                var itemview = bindYCell(itemroot, item, (itemv - prevv)); 

                var itemgridroot = inflater.Inflate(Resource.Layout.ChartItemYGrid, null);
                var itemgridview = bindYGridCell(itemgridroot, (itemv - prevv)); 

                views.Add(itemview);
                viewsgrid.Add(itemgridview);

                prevv = itemv;
            }

            // Only reached when there are no levels and MaxValue is positive, since otherwise the
            // last loop step already sets prevv to MaxValue; a blank cell then covers the whole
            // range.
            if (prevv < coll.MaxValue)
            {
                var itemroot = inflater.Inflate(Resource.Layout.ChartItemY, null);
                var itemview = bindYCell(itemroot, new GraphData { ValueCaption = "", Legend = "" }, coll.MaxValue - prevv);

                var itemgridroot = inflater.Inflate(Resource.Layout.ChartItemYGrid, null);
                var itemgridview = bindYGridCell(itemgridroot, coll.MaxValue - prevv); 

                views.Add(itemview);
                viewsgrid.Add(itemgridview);
            }

            //Reverse to get maximum on top
            views.Reverse();
            viewsgrid.Reverse();

            // With WeightSum equal to MaxValue, each row's height is its value span as a share of
            // the full axis height.
            lv.WeightSum = (float)coll.MaxValue;
            lvgrid.WeightSum = (float)coll.MaxValue;
            foreach (var v in views) lv.AddView(v);
            foreach (var g in viewsgrid) lvgrid.AddView(g);
        }

        View bindYCell(View root, GraphData cell, double weight)
        {
            var txtview = root.FindViewById<TextView>(Resource.Id.graph_y_label);
            var txt = cell.Value;

            // Zero height with a weight lets the parent LinearLayout divide its height by value
            // span.
            root.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0) { Weight = (float)weight };

            // A level with several labels shows them on separate lines.
            txtview.Text = string.Join("\n", cell.Labels);

			root.ApplyFont(Resource.Id.graph_y_label, 300, TypefaceStyle.Normal);

            return root;
        }

        View bindYGridCell(View root, double weight)
        {
            root.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0) { Weight = (float)weight };
            return root;
        }

        void updatePeakText()
        {
            if (peakText != null)
            {
                peakText.Text = peakTxt;
            }
        }

        void updatePeakValue()
        {
            // Before OnCreateView the value is only stored; OnCreateView calls this again.
            if (peakContainer == null) return;

            // The y-axis has no height until it is laid out, so each call in that state schedules
            // another try 50 ms later.
            if (y.Height <= 0)
            {
                //Forward for again if the height is unknown
                handler.PostDelayed(() =>
                    {
                        updatePeakValue();
                    }, 50);
                return;
            }

            // Peaks below 1 hide the marker.
            peakContainer.Visibility = (peakValue < 1) ? ViewStates.Gone : ViewStates.Visible;
            peakContainer.ClearAnimation();

            if (peakValue >= 1)
            {
                // E.g. a peak of 60 with MaxValue 120 gives 0.5, so the negative translation lifts
                // the marker by half the y-axis height.
                float v = Data.MaxValue > 0
                    ? (float)(peakValue / Data.MaxValue)
                    : 0;

                peakContainer.Animate().SetDuration(400).SetInterpolator(interpolator).TranslationY((float)(-v * y.Height)).Start();
            }
        }

        /// <summary>
        /// Forwards RecyclerView scroll callbacks to the Scroll delegate.
        /// </summary>
        private class RecyclerListener : RecyclerView.OnScrollListener
        {
            public Action<int, int> Scroll { get; set; }

            public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
                if (Scroll != null) Scroll(dx, dy);
                
            }
        }
    }

	/// <summary>
	/// Lazily yields the items at indexes 0, n, 2n and so on; a factor of 0 yields every item. E.g.
	/// factor 3 over 7 items yields indexes 0, 3 and 6.
	/// </summary>
	public static class SampleExtension
	{
		public static IEnumerable<T> Sample<T>(this IEnumerable<T> source, int sampleFactor)
		{
			int cnt = 0;
			foreach (var item in source)
			{
				if (sampleFactor == 0 || (cnt % sampleFactor == 0))
				{
					yield return item;
				}

				cnt++;
			}
		}
	}
}
