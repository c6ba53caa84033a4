/*
 * Geographic position with value equality over latitude, longitude and accuracy, plus a
 * location-changed event argument. The two operators and Equals all route through isequal, which
 * handles nulls and then compares the three doubles exactly. GetHashCode combines the same three
 * fields, so equal locations hash alike. Two shared instances serve as a sentinel value and a
 * fixed reference point.
 */
using System;

namespace GALVEFEN.MobileFramework.Services
{
    public class GeoLocation
    {
        public GeoLocation(double lat, double lon, double accuracyMeters)
        {
            Latitude = lat;
            Longitude = lon;
            AccuracyMeters = accuracyMeters;
        }

        public double Latitude { get; private set; }

        public double Longitude { get; private set; }

        public double AccuracyMeters { get; private set; }

        /// <summary>
        /// Overloaded so that == compares coordinates rather than references.
        /// </summary>
        public static bool operator == (GeoLocation a , GeoLocation b)
        {
            return isequal (a, b);
        }

        public static bool operator !=(GeoLocation a, GeoLocation b)
        {
            return !isequal(a, b);
        }

        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;

            GeoLocation converted = obj as GeoLocation;
            // Cast to object so the null test uses reference comparison instead of re-entering the
            // overloaded operator.
            if((object)converted == null)
                return false;

            return isequal (this, converted);
        }

        public override int GetHashCode ()
        {
            // FxCop rule: "Override GetHashCode on overriding Equals"
            int hashResult = 17;
            // Rolling hash: it starts from 17 and, for each field, multiplies by 31 and adds that
            // field's hash, so the first step gives 527 plus the latitude's hash; unchecked lets
            // overflow wrap.
            hashResult = unchecked(hashResult * 31 + this.Latitude.GetHashCode());
            hashResult = unchecked(hashResult * 31 + this.Longitude.GetHashCode());
            hashResult = unchecked(hashResult * 31 + this.AccuracyMeters.GetHashCode());
            return hashResult;
        }

        private static bool isequal (GeoLocation a, GeoLocation b)
        {
            // Object casts avoid recursion into operator ==; two nulls count as equal and a single
            // null does not.
            if((object)a == null && (object)b == null)
                return true;

            if((object)a == null || (object)b == null)
                return false;
            
            // Exact double comparison, so values that differ only by rounding compare unequal.
            return a.Latitude == b.Latitude && a.Longitude == b.Longitude && a.AccuracyMeters == b.AccuracyMeters;
        }

        /// <summary>
        /// Sentinel with every field at Double.MaxValue; it equals only another location whose
        /// three fields are all MaxValue.
        /// </summary>
        public static GeoLocation Empty = new GeoLocation(Double.MaxValue, Double.MaxValue, Double.MaxValue);
        public static GeoLocation RomeCenter = new GeoLocation(41.9027835, 12.4963655, 1);
    }

    public class GeoLocationChangedEventArgs
    {
        public GeoLocationChangedEventArgs(GeoLocation loc)
        {
            Location = loc;
        }

        public GeoLocation Location { get; private set; }
    }
}
