/*
 * Service contract for daily alarms, each keyed by an integer id and carrying a string payload.
 */
namespace GALVEFEN.MobileFramework
{
    using Services;
    using System;

    public interface IAlarmManagerService : IService
    {
        void ScheduleDailyAlarm(int id, DateTime hour, string blob);
        void RemoveScheduleDailyAlarm(int id);
        void RemoveAllScheduleDailyAlarm();
    }
}
