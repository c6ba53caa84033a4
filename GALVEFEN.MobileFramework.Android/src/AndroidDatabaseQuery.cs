/*
 * Wraps a sqlite-net TableQuery so callers can filter and enumerate rows through IDatabaseQuery.
 * Where builds a new wrapper around the narrowed query and leaves this one unchanged, so filters
 * can be chained.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using GALVEFEN.MobileFramework.Data;

using SQLite;

namespace GALVEFEN.MobileFramework.Android
{
    public class AndroidDatabaseQuery<T> : IDatabaseQuery<T>
    {
        #region Private fields

        private TableQuery<T> query;

        #endregion

        public AndroidDatabaseQuery(TableQuery<T> query)
        {
            this.query = query;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return query.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return query.GetEnumerator();
        }

        public async Task<IDatabaseQuery<T>> Where(Expression<Func<T, bool>> predExpr)
        {
            // sqlite-net translates the predicate expression into a SQL WHERE clause.
            return new AndroidDatabaseQuery<T>(query.Where(predExpr));
        }
    }
}
