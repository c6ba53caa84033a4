/*
 * Asynchronous database contract with typed tables: open by name, create a table per type, insert,
 * update, delete, fetch by primary key, and query with Where filters given as expression trees.
 */
namespace GALVEFEN.MobileFramework.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading.Tasks;

    public interface IDatabaseQuery<T> : IEnumerable<T>
    {
       /// <summary>
       /// Where returns a new filtered query asynchronously.
       /// </summary>
       Task<IDatabaseQuery<T>> Where(Expression<Func<T, Boolean>> predExpr);
    }

    public interface IDatabase
    {
        Task OpenAsync(string name);
        
        Task CloseAsync();
        
        Task CreateTableAsync<T>();
        
        Task<Int32> InsertAsync<T>(T obj);
        
        Task<Int32> UpdateAsync<T>(T obj);
        
        Task<Int32> DeleteAsync<T>(T obj);
        
        Task<T> GetAsync<T>(object pk) where T : new();
        
        Task<IEnumerable<T>> TableAsync<T>() where T : new();

        Task<IDatabaseQuery<T>> GetQueryAsync<T>() where T : new();
    }
}
