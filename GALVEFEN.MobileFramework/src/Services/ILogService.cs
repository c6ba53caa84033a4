using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALVEFEN.MobileFramework.Services
{
	/// <summary>
	/// Interface para el log
	/// </summary>
	public interface ILogService : IService
	{
		/// <summary>
		/// Return if is enabled log traces
		/// </summary>
		/// <returns></returns>
		bool EnableTrace { get; set; }

	    /// <summary>
	    /// Gets the full name of the log file.
	    /// </summary>
	    /// <value>
	    /// The full name of the log.
	    /// </value>
	    string LogFullPath { get; }

        /// <summary>
        /// Creates a log trace
        /// </summary>
        /// <param name="content"></param>
        Task<bool> Trace(string content);

        /// <summary>
        /// Creates a log trace with a formatted string.
        /// </summary>
        /// <param name="fmt">Cadena de formato.</param>
        /// <param name="args">Argumentos.</param>
        Task<bool> Trace(string fmt, params string[] args);
        
	    /// <summary>
	    /// Gets the traces.
	    /// </summary>
	    /// <param name="dateFrom">Date from.</param>
	    /// <param name="dateTo">Date to.</param>
	    /// <returns></returns>
        Task<List<string>> GetTrace(DateTime? dateFrom = null, DateTime? dateTo = null);

        /// <summary>
        /// Clear this instance.
        /// </summary>
        void Clear();
	}
}
