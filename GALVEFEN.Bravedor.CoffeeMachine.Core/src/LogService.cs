/*
 * Log service whose members do nothing: tracing reports success without storing text, trace
 * retrieval yields an empty list, and the log path is empty. Apart from EnableTrace, every member
 * is virtual, so a subclass can supply real behaviour.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using GALVEFEN.MobileFramework.Services;
using GALVEFEN.MobileFramework.MVVM;


namespace GALVEFEN.Bravedor.CoffeeMachine.Core
{
    public class LogService : ILogService
    {
        bool enableTrace = true;

        public LogService()
        {
        }

        public virtual void Dispose()
        {
        }

        public virtual Task<bool> Trace(string content)
        {
            return Task.FromResult(true);
        }

        public virtual Task<bool> Trace(string fmt, params string[] args)
        {
            // Formatting routes through the single-string overload, so overriding that one also
            // covers formatted calls; string.Format throws FormatException if a placeholder index
            // exceeds the arguments.
            Trace(string.Format(fmt, args));
            return Task.FromResult(true);
        }

        public virtual Task<List<string>> GetTrace(DateTime? dateFrom = null, DateTime? dateTo = null)
        {
            return Task.FromResult(new List<string>());
        }

        public virtual void Clear()
        {
            return;
        }

        public bool EnableTrace
        {
            get { return enableTrace; }
            set { enableTrace = value; }
        }

        public virtual string LogFullPath { get { return ""; } }
    }
}
