/*
 * Provides the IDatabase operations over one sqlite-net connection held in cnn. Each method runs
 * its synchronous SQLite call on the thread pool through Task.Run and holds the locker lock around
 * it, so calls made from several threads run one at a time on the shared connection. OpenAsync
 * must finish before any other method, because every other method uses cnn. CloseAsync disposes
 * the connection. GetQueryAsync wraps a table query in AndroidDatabaseQuery so callers can filter
 * it further.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.IO;

using SQLite;

using GALVEFEN.MobileFramework.Data;

namespace GALVEFEN.MobileFramework.Android
{
    public class AndroidDatabase : IDatabase
    {
        /// <summary>
        /// Shared lock object; every method takes it before touching cnn.
        /// </summary>
        object locker = new object();

        /// <summary>
        /// Null until OpenAsync runs, and replaced by each later OpenAsync call.
        /// </summary>
        private SQLiteConnection cnn;

        public async Task OpenAsync(string name)
        {
            // For a name of "app", the file is app.db inside the folder that
            // SpecialFolder.Personal resolves to.
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), name + ".db");

            await Task.Run(() => 
            {
                lock (locker)
                {
                    // Assigned under the lock so the assignment is ordered with the other
                    // operations on cnn.
                    cnn = new SQLiteConnection(path, true);
                }
			});
        }

        public async Task CloseAsync()
        {
            await Task.Run(() =>
            { 
                lock (locker)
                {
                    cnn.Dispose();
                }
            });
        }

        public async Task CreateTableAsync<T>()
        {
            await Task.Run(() =>
            {
                lock (locker)
                {
                    cnn.CreateTable<T>();
                }
            });
        }

        public async Task<int> InsertAsync<T>(T obj)
        {
            return await Task.Run(() => 
            {
                lock (locker)
                {
                    // Returns the number of rows that sqlite-net reports as inserted.
                    return cnn.Insert(obj);
                }
            });
        }

        public async Task<int> UpdateAsync<T>(T obj)
        {
            return await Task.Run(() => 
            {
                lock (locker)
                {
                    return cnn.Update(obj);
                }
            });
        }

        public async Task<int> DeleteAsync<T>(T obj)
        {
            return await Task.Run(() => 
            {
                lock (locker)
                {
                    return cnn.Delete(obj);
                }

            });
        }

		public async Task<T> GetAsync<T>(object pk) where T : new()
		{
			return await Task.Run(() =>
			{
                lock (locker)
                {
                    // Looks the row up by primary key; sqlite-net's Find gives null when no row
                    // matches.
                    return cnn.Find<T>(pk);
                }
            });
        }

        public async Task<IEnumerable<T>> TableAsync<T>() where T : new()
        {
            return await Task.Run(() => 
            {
                lock (locker)
                {
                    // The returned TableQuery is lazy: rows are read only when the result is
                    // enumerated.
                    return cnn.Table<T>();
                }
            });
        }

        public async Task<IDatabaseQuery<T>> GetQueryAsync<T>() where T : new()
		{
			return await Task.Run(() =>
			{
                lock (locker)
                {
                    return new AndroidDatabaseQuery<T>(cnn.Table<T>());
                }
            });
        }
    }
}
