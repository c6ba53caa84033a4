using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using GALVEFEN.Bravedor.CoffeeMachine.Core;
using GALVEFEN.MobileFramework.Android;
using GALVEFEN.MobileFramework.MVVM;
using Xunit;

namespace Android.Tests
{
	public class BindingAdapterTests
	{
		// The stand-in's UI thread: the looper runs on a thread of its own; Idle waits until its queue is drained.
		static BindingAdapterTests()
		{
			new Thread(Looper.MainLooper.Loop) { IsBackground = true }.Start();
			while (Looper.MainLooper.Thread == null) Thread.Sleep(1);
		}
		static void Idle() => Looper.MainLooper.WaitIdle();

		class CountryModel : INotifyPropertyChanged
		{
			public event PropertyChangedEventHandler PropertyChanged;
			List<string> list; string country;
			public List<string> List { get => list; set { list = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(List))); } }
			public string Country { get => country; set { country = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Country))); } }
		}

		readonly Activity activity = new Activity();

		[Fact]
		public void TextViewShowsTheModelAndWritesTypedTextBack()
		{
			var user = new User { GivenName = "Ann", UserID = 7 };
			var name = new TextView(activity); var id = new TextView(activity);
			BindManager.Bind(name, user, () => user.GivenName, BindingAdapterBase.Create(activity, name, () => name.Text, typeof(BindingAdapterTextView)));
			BindManager.Bind(id, user, () => user.UserID, BindingAdapterBase.Create(activity, id, () => id.Text, typeof(BindingAdapterTextView)));
			Idle();
			Assert.Equal("Ann", name.Text);
			Assert.Equal("7", id.Text);

			user.GivenName = "Bob"; user.UserID = 8;
			Idle();
			Assert.Equal("Bob", name.Text);
			Assert.Equal("8", id.Text);

			name.Text = "Cy";
			Assert.Equal("Cy", user.GivenName);
			Idle();

			BindManager.UnBind(name, () => user.GivenName);
			name.Text = "Dee"; user.GivenName = "Eve";
			Idle();
			Assert.Equal("Eve", user.GivenName);
			Assert.Equal("Dee", name.Text);
		}

		[Fact]
		public void CheckBoxFollowsTheModelAndWritesClicksBack()
		{
			var user = new User { IsLogged = true };
			var box = new CheckBox(activity);
			BindManager.Bind(box, user, () => user.IsLogged, BindingAdapterBase.Create(activity, box, () => box.Checked, typeof(BindingAdapterCheckBox)));
			Idle();
			Assert.True(box.Checked);
			user.IsLogged = false;
			Idle();
			Assert.False(box.Checked);
			box.PerformClick();
			Assert.True(user.IsLogged);
		}

		[Fact]
		public void TextColorAndOneWayApplyModelValuesOnTheUiThread()
		{
			var user = new User { Country = "#00FF00" };
			var text = new TextView(activity);
			BindManager.Bind(text, user, () => user.Country, BindingAdapterBase.Create(activity, text, typeof(BindingAdapterTextColor)));
			Thread seen = null; string got = null;
			BindManager.Bind(user, user, () => user.GivenName, BindingAdapterBase.OneWay<string>(activity, v => { seen = Thread.CurrentThread; got = v; }));
			user.GivenName = "Ann";
			Idle();
			Assert.Equal(new Color(0, 255, 0).ToArgb(), text.CurrentTextColor.ToArgb());
			Assert.Equal("Ann", got);
			Assert.Same(Looper.MainLooper.Thread, seen);
			user.Country = "red";
			Idle();
			Assert.Equal(new Color(255, 0, 0).ToArgb(), text.CurrentTextColor.ToArgb());
		}

		[Fact]
		public void SpinnerListsTheModelItemsAndWritesTheSelectionBack()
		{
			var vm = new CountryModel { List = new List<string> { "Italy", "France" } };
			var spinner = new Spinner(activity);
			activity.SetContentView(spinner);
			Host.Activities.Add(activity);
			try
			{
				BindManager.Bind(spinner, vm, () => vm.List, BindingAdapterBase.Create(activity, spinner, () => spinner.Adapter, typeof(BindingAdapterSpinner)));
				BindManager.Bind(spinner, vm, () => vm.Country, BindingAdapterBase.Create(activity, spinner, () => spinner.SelectedItem, typeof(BindingAdapterSpinner), null, true));
				Idle();
				Assert.Equal(2, spinner.Adapter.Count);
				Assert.Equal("Italy", vm.Country);
				spinner.SetSelection(1);
				Idle();
				Assert.Equal("France", vm.Country);
				vm.List = new List<string> { "Spain" };
				Idle();
				Assert.Equal("Spain", spinner.Adapter.GetItem(0).ToString());
			}
			finally { Host.Activities.Remove(activity); }
		}
	}
}
