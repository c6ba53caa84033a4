/*
 * Groups chart points with a value range, the y-axis level points and a grouping factor, and
 * derives results for a window of points from them. Callers supply a title delegate and then ask
 * for the title or the peak of the window ending at a visible index. The peak reads
 * DataCollection, so that list must be set first, as CreateEmpty does.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class GraphDataCollection : BaseObject
    {
        List<GraphData> _DataCollection;
        public List<GraphData> DataCollection
        {
            get { return _DataCollection; }
            set { ChangeProperty(ref _DataCollection, value); }
        }

        double _MinValue;
        public double MinValue
        {
            get { return _MinValue; }
            set { ChangeProperty(ref _MinValue, value); }
        }

        double _MaxValue;
        public double MaxValue
        {
            get { return _MaxValue; }
            set { ChangeProperty(ref _MaxValue, value); }
        }

        List<GraphData> _YAxisLevels;
        public List<GraphData> YAxisLevels
        {
            get { return _YAxisLevels; }
            set { ChangeProperty(ref _YAxisLevels, value); }
        }

        /// <summary>
        /// Width of the window that MobilePeakByLastVisibleIndex scans, counted back from the given
        /// index, which is included.
        /// </summary>
        int _GroupingFactor;
        public int GroupingFactor
        {
            get { return _GroupingFactor; }
            set { ChangeProperty(ref _GroupingFactor, value); }
        }

        /// <summary>
        /// Defaults to a delegate returning an empty string, so GraphTitleByLastVisibleIndex works
        /// before a caller provides one.
        /// </summary>
        Func<GraphDataCollection, int, string> _ComputeTitleByLastVisibleIndex = (GraphDataCollection coll, int v) => "";
        public Func<GraphDataCollection, int, string> ComputeTitleByLastVisibleIndex
        {
            get { return _ComputeTitleByLastVisibleIndex; }
            set { ChangeProperty(ref _ComputeTitleByLastVisibleIndex, value); }
        }

        public string GraphTitleByLastVisibleIndex(int idx)
        { 
            return _ComputeTitleByLastVisibleIndex(this, idx);
        }

        public Tuple<double, string> MobilePeakByLastVisibleIndex(int idx)
        {
            // An index past the end yields a zero peak and an empty caption instead of reading out
            // of range.
            if(idx >= DataCollection.Count())
            {
                return Tuple.Create(0.0, "");
            }

            // last is the exclusive end, and the start moves back by GroupingFactor - 1 and is
            // clamped at zero. For idx 5 and factor 3, items 3 to 5 are read; for idx 1, items 0
            // to 1.
            int last = idx + 1;
            idx -= GroupingFactor - 1;
            if(idx < 0)
            {
                idx = 0;
            }

            // Each item contributes the larger of its two values, and the largest of these in the
            // window is the peak.
            var peak = DataCollection.Skip(idx).Take(last - idx).Select(d => Math.Max(d.Value, d.ValueBrewed)).Max();

            // Only a peak above 1 uses the plural text formatted with the number; a peak of 1,
            // zero or a fraction gets the single-cup text.
            if(peak  > 1)
                return Tuple.Create(peak, string.Format(BravedorResources.GetString("Me_Cups"), peak));
            else
                return Tuple.Create(peak, string.Format(BravedorResources.GetString("Me_OneCup")));
        }

        public static GraphDataCollection CreateEmpty()
        {
            // Writes the backing fields directly with empty lists, so neither list is null after
            // creation.
            return new GraphDataCollection() { 
                _DataCollection = new List<GraphData>(),
                _YAxisLevels = new List<GraphData>()
            };
        }
    }
}
