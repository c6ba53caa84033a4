using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SQLite;
using Xunit;

namespace App.Tests
{
    /// <summary>Scheduled recipes: schedule, list, change, the alarm and its page, delete; from the program's start.</summary>
    public class ScheduleTests
    {
        /// <summary>Starts the app, goes to the recipes home (Back from the start page), runs the commands; returns all it printed.</summary>
        static string Run(string data, params string[] commands)
        {
            var output = AppHost.Run(data, new[] { "wait 4", "back", "wait 2" }.Concat(commands).ToArray());
            Assert.DoesNotContain("exception on the UI thread", output);
            return output;
        }

        static string Box(DayOfWeek d) => "tap check" + new[] { "Sunday", "Monday", "Tue", "Wednesday", "Thursday", "Friday", "Saturday" }[(int)d];

        /// <summary>Schedules Espresso from its row in the Standard tab: the time picker, then the days picker (today is ticked at first).</summary>
        static string[] Schedule(string time, params string[] taps) =>
            new[] { "tap tab1", "tap LinearLayoutScheduledButton 0", "wait 1", "time " + time, "wait 1" }.Concat(taps).Concat(new[] { "tap txtOk", "wait 2" }).ToArray();

        /// <summary>A schedule two minutes ahead, for the day that is then.</summary>
        static string[] ScheduleSoon(out DateTime at)
        {
            at = DateTime.Now.AddMinutes(2);
            return Schedule(at.ToString("HH:mm"), at.Date == DateTime.Today ? new string[0] : new[] { Box(DateTime.Today.DayOfWeek), Box(at.DayOfWeek) });
        }

        static string LastScreen(string output) => output.Substring(output.LastIndexOf("activity com.bravedor.tallato.MainView"));

        static List<DateTime> AlarmsSet(string output) => Regex.Matches(output, @"alarm set for (\S+ \S+)").Select(m => DateTime.Parse(m.Groups[1].Value)).ToList();

        static string DbFile(string data) => Path.Combine(data, "Documents", "BravedorCoffeeMachine.db");

        [Fact]
        public void Schedule_ForChosenDaysAndTime_OneWeeklyAlarmPerDay_ListedInTheScheduledTab_KeptAfterRestart()
        {
            var data = AppHost.NewUserDevice(out _);
            var output = Run(data, Schedule("07:30", Box(DateTime.Today.DayOfWeek), Box(DayOfWeek.Wednesday), Box(DayOfWeek.Saturday), "tap checkRepeat").Append("screen").ToArray());
            var screen = LastScreen(output);
            Assert.Contains("page 2 of 3", screen);
            Assert.Contains("TextRecipeScheduledTime TextView \"07:30\"", screen);
            Assert.Contains("TextRecipeScheduledName TextView \"Espresso\"", screen);
            Assert.Contains("TextRecipeDaysSummary TextView \"Wed,Sat\"", screen);
            var alarms = AlarmsSet(output.Substring(output.IndexOf("time picker shown")));
            Assert.Equal(new[] { DayOfWeek.Wednesday, DayOfWeek.Saturday }, alarms.Select(a => a.DayOfWeek).OrderBy(d => d == DayOfWeek.Saturday));
            Assert.All(alarms, a => Assert.Equal(new TimeSpan(7, 30, 0), a.TimeOfDay));
            Assert.Equal(2, Regex.Matches(output, @"07:30:00, every 7\.00:00:00").Count);
            screen = LastScreen(Run(data, "tap tab3", "screen"));
            Assert.Contains("RecipesScheduledList ListView 1 items", screen);
            Assert.Contains("TextRecipeDaysSummary TextView \"Wed,Sat\"", screen);
        }

        [Fact]
        public void SwitchedOffAndOn_DaysAndTimeChanged_AlarmsFollow_KeptAfterRestart()
        {
            var data = AppHost.NewUserDevice(out _);
            Run(data, Schedule("07:30", Box(DateTime.Today.DayOfWeek), Box(DayOfWeek.Wednesday)));
            var parts = Run(data, "tap tab3", "screen", "tap SwitchRecipeScheduledActive", "wait 1", "screen").Split("activity com.bravedor.tallato.MainView");
            Assert.Empty(AlarmsSet(parts[1]));
            Assert.Contains("SwitchRecipeScheduledActive CheckBox \"\" unchecked", parts[2]);
            var output = Run(data, "tap tab3", "screen", "tap SwitchRecipeScheduledActive", "wait 1", "tap CheckboxFri", "wait 1", "tap TextRecipeScheduledTime", "wait 1", "time 06:05", "wait 1", "screen");
            Assert.Empty(AlarmsSet(output.Remove(output.IndexOf("activity com.bravedor.tallato.MainView"))));
            var last = AlarmsSet(output.Substring(output.IndexOf("time picker shown")));
            Assert.Equal(new[] { DayOfWeek.Wednesday, DayOfWeek.Friday }, last.Select(a => a.DayOfWeek).OrderBy(d => d));
            Assert.All(last, a => Assert.Equal(new TimeSpan(6, 5, 0), a.TimeOfDay));
            parts = Run(data, "tap tab3", "screen", "tap CheckboxWed", "tap CheckboxFri", "tap CheckboxSat", "tap CheckboxSun", "wait 1", "screen").Split("activity com.bravedor.tallato.MainView");
            Assert.Contains("TextRecipeScheduledTime TextView \"06:05\"", parts[1]);
            Assert.Contains("TextRecipeDaysSummary TextView \"Wed,Fri\"", parts[1]);
            Assert.Contains("SwitchRecipeScheduledActive CheckBox \"\" checked", parts[1]);
            Assert.Contains("TextRecipeDaysSummary TextView \"Sat,Sun\"", parts[2]);
        }

        [Fact]
        public void AlarmTime_PostsTheNotification_WhichOpensTheAlarmPage()
        {
            var data = AppHost.NewUserDevice(out _);
            var output = Run(data, ScheduleSoon(out var at).Concat(new[] { "back", "clock +3", "wait 1", "notification 2", "wait 1", "screen" }).ToArray());
            Assert.Contains("alarm fired", output);
            Assert.Contains("notification: Tallato: Time for Espresso", output);
            var opened = output.Substring(output.LastIndexOf("activity started com.bravedor.tallato.MainView"));
            Assert.Contains("OnNavigatedTo [RecipeScheduledAlarm]", opened);
            Assert.Contains($"scheduled_recipe_host TextView \"{at:HH:mm}\"", LastScreen(opened));
            Assert.Contains("scheduled_recipe_host_message TextView \"Espresso\"", LastScreen(opened));
        }

        [Fact]
        public void AlarmPage_ConnectsTheY5Machine_AndOpensTheRecipe()
        {
            var data = AppHost.NewUserDevice(out _);
            var output = Run(data, ScheduleSoon(out _).Concat(new[] { "back", "clock +3", "wait 1", "notification 2", "wait 25", "screen" }).ToArray());
            var opened = output.Substring(output.LastIndexOf("OnNavigatedTo [RecipeScheduledAlarm]"));
            Assert.Contains("OnNavigatedTo [Recipe]", opened);
            Assert.Contains("titleTextView TextView \"Espresso\"", LastScreen(opened));
            Assert.Contains("buttonBrew Button", LastScreen(opened));
        }

        [Fact]
        public void DeletedAfterTheQuestion_RowGone_ItsAlarmNoLongerFires()
        {
            var data = AppHost.NewUserDevice(out _);
            var output = Run(data, ScheduleSoon(out _).Concat(new[] { "tap TextRecipeDelete", "wait 1", "tap dialog_ok", "wait 2", "screen", "clock +3", "wait 2" }).ToArray());
            Assert.Contains("EmptyLabel TextView \"No scheduled recipes yet.\"", LastScreen(output));
            Assert.DoesNotContain("alarm fired", output);
            Assert.DoesNotContain("Time for Espresso", output);
            using var db = new SQLiteConnection(DbFile(data));
            Assert.Equal(0, db.ExecuteScalar<int>("select count(*) from RecipeScheduled"));
        }

        /// <summary>Alarms are set again at each start: one made on an earlier day still rings today at its time, not a week later.</summary>
        [Fact]
        public void ScheduleMadeAWeekAgo_RingsTodayAtItsTime()
        {
            var data = AppHost.NewUserDevice(out _);
            Run(data, ScheduleSoon(out var at));
            using (var db = new SQLiteConnection(DbFile(data)))
                db.Execute("update RecipeScheduled set Time = Time - ?", TimeSpan.FromDays(7).Ticks);
            var alarms = AlarmsSet(Run(data));
            Assert.Equal(new[] { at.Date.AddHours(at.Hour).AddMinutes(at.Minute) }, alarms);
        }
    }
}
