/*
 * Gives a model type T typed database operations through an IDatabase. Static members act on the
 * whole table of T or look up by primary key. Instance members write the current object, passed as
 * DataObject<T>. InsertOrUpdateAsync tries an update first and inserts only when the update
 * reports no changed rows.
 */
using System;
using System.Collections.Generic;
using GALVEFEN.MobileFramework.Data;

namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class DataObject<T> : BaseObject where T : new()
    {
        public static System.Threading.Tasks.Task CreateTableAsync(IDatabase database)
        {
            return database.CreateTableAsync<T>();
        }

        protected static System.Threading.Tasks.Task<T> GetAsync(IDatabase database, object primaryKey)
        {
            return database.GetAsync<T>(primaryKey);
        }

        public static System.Threading.Tasks.Task<IEnumerable<T>> TableAsync(IDatabase database)
        {
            return database.TableAsync<T>();
        }

        public static System.Threading.Tasks.Task<IDatabaseQuery<T>> GetQueryAsync(IDatabase database)
        {
            return database.GetQueryAsync<T>();
        }

        public static async System.Threading.Tasks.Task DeleteAllAsync(IDatabase database)
        {
            var table = await TableAsync(database);
            // A null table result deletes nothing rather than throwing.
            if (table != null)
            {
                foreach (var item in table)
                {
                    // Rows are deleted one at a time, each awaited before the next starts.
                    await database.DeleteAsync<T>(item);
                }
            }
        }

        public System.Threading.Tasks.Task<int> InsertAsync(IDatabase database)
        {
            return database.InsertAsync<DataObject<T>>(this);
        }

        public System.Threading.Tasks.Task<int> UpdateAsync(IDatabase database)
        {
            return database.UpdateAsync<DataObject<T>>(this);
        }

        public System.Threading.Tasks.Task<int> DeleteAsync(IDatabase database)
        {
            return database.DeleteAsync<DataObject<T>>(this);
        }

        public async System.Threading.Tasks.Task<int> InsertOrUpdateAsync(IDatabase database)
        {
            // An update count of 0 is taken to mean no stored row exists. For example, the update
            // returns 0 and the insert returns 1, so 1 is returned.
            var i = await this.UpdateAsync(database);
            if (i == 0)
            {
                i = await this.InsertAsync(database);
            }
            return i;
        }
    }
}
