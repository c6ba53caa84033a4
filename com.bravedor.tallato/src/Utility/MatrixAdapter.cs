/*
 * Fills an Android list from a jagged string array: each inner array is one row, and its cells go
 * in order into the text views named by textViewIds. The Activity constructor only takes that
 * activity's LayoutInflater. Update replaces the whole array and tells the list to redraw.
 */
using Android.Views;
using Android.Widget;
using Android.App;
using com.bravedor.tallato;
using System;

namespace com.bravedor.tallato.Utility
{
    class MatrixAdapter : BaseAdapter
    {
        string[][] matrix;
        LayoutInflater inflater;

        int resourceId;
        int[] textViewIds;

        public MatrixAdapter(String[][] matrix, Activity activity, int resourceId, int[] textViewIds) : this(matrix, activity.LayoutInflater, resourceId, textViewIds)
        {

        }

        public MatrixAdapter(String[][] matrix, LayoutInflater inflater, int resourceId, int[] textViewIds)
        {
            this.inflater = inflater;
            this.matrix = matrix;
            this.resourceId = resourceId;
            this.textViewIds = textViewIds;
        }

        public void Update(string[][] matrix)
        {
            this.matrix = matrix;
            this.NotifyDataSetChanged();
        }

        public override int Count
        {
            get
            {
                return matrix.Length;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        /// <summary>
        /// The row position doubles as its id, so ids shift whenever Update changes the row order.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Reuses a recycled row when the list supplies one and inflates the layout only otherwise;
        /// passing parent with false gives correct layout params without attaching the row. Cell i
        /// goes to textViewIds[i], so every inner array needs at least that many entries; with two
        /// ids and row {"x","y","z"}, "z" is never shown.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView;
            if (row == null)
            {
                row = inflater.Inflate(resourceId, parent, false);
            }

            for (int i = 0; i < textViewIds.Length; i++)
            {
                row.FindViewById<TextView>(textViewIds[i]).Text = matrix[position][i];
            }

            return row;
        }
    }
}
