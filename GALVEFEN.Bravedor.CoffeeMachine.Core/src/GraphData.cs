/*
 * Describes one point of a chart: a value paired with a brewed value, its legend, caption text
 * with a flag to hide it, a flag marking the current point, label strings and a reference date.
 * Every setter hands its backing field and the new value to the inherited ChangeProperty.
 */
using System;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class GraphData : BaseObject
    {
        double _Value;
        public double Value
        {
            get { return _Value; }
            set { ChangeProperty(ref _Value, value); }
        }

        double _ValueBrewed;
        public double ValueBrewed
        {
            get { return _ValueBrewed; }
            set { ChangeProperty(ref _ValueBrewed, value); }
        }

        string _Legend;
        public string Legend
        {
            get { return _Legend; }
            set { ChangeProperty(ref _Legend, value); }
        }

        string _ValueCaption;
        public string ValueCaption
        {
            get { return _ValueCaption; }
            set { ChangeProperty(ref _ValueCaption, value); }
        }

        bool _IsValueCaptionHidden;
        public bool IsValueCaptionHidden
        {
            get { return _IsValueCaptionHidden; }
            set { ChangeProperty(ref _IsValueCaptionHidden, value); }
        }

        bool _IsCurrent;
        public bool IsCurrent
        {
            get { return _IsCurrent; }
            set { ChangeProperty(ref _IsCurrent, value); }
        }

        /// <summary>
        /// Starts as an empty array, so readers can enumerate Labels without a null check until a
        /// caller assigns null.
        /// </summary>
        string[] _Labels = new string[0];
        public string[] Labels
        {
            get { return _Labels; }
            set { ChangeProperty(ref _Labels, value); }
        }

        DateTime _ReferenceDate;
        public DateTime ReferenceDate
        {
            get { return _ReferenceDate; }
            set { ChangeProperty(ref _ReferenceDate, value); }
        }
    }
}
