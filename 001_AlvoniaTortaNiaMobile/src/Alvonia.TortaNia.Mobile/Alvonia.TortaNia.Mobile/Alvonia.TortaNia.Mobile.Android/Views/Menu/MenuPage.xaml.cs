/*
 * Drives the app's master/detail menu. Picking an item in the master page's list does one of three
 * things: it clears the stored session and returns to the login page, opens the URL from
 * SSOQueryHelper, or creates the item's target page type and shows it as the detail page.
 */
using Alvonia.TortaNiaMobile.Helpers;
using Alvonia.TortaNiaMobile.Views.Login;
using Alvonia.TortaNiaMobile.Views.Notifications;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Alvonia.TortaNiaMobile.Services;
using Alvonia.TortaNiaMobile.Commons;
using Alvonia.TortaNiaMobile.Models;

namespace Alvonia.TortaNiaMobile.Views.Menu
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MenuPage : MasterDetailPage
	{
		/// <summary>
		/// Menu item Ids that get special handling instead of navigation; any other Id navigates to
		/// the item's TargetType.
		/// </summary>
		const int LOG_OUT_ID = 2;
		const int Close_APP_ID = 3;
		public MenuPage()
		{
			NavigationPage.SetHasNavigationBar(this, false);
			InitializeComponent();
			Icon = new FileImageSource()
			{
				File = "BackgroundLogin.png"
			};
			MasterPage.ListView.ItemSelected += ListView_ItemSelected;
		}
		private void LogOut()
		{
			UserDataHelper.ClearUserDeviceSessionModels();
			Application.Current.MainPage = new LoginPage();
			GC.Collect();
		}
		private void CloseApp()
		{
			Device.OpenUri(new Uri(SSOQueryHelper.GetSSOUrlString()));
		}
		private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			try
			{
				var item = e.SelectedItem as MenuPageMenuItem;
				// A null item arrives when the selection is cleared at the end of navigation, so
				// nothing is done.
				if (item == null)
				{
					GC.Collect();
					return;
				}
				if (item.Id == LOG_OUT_ID)
				{
					LogOut();
					return;
				}
				else if (item.Id == Close_APP_ID)
				{
					CloseApp();
					return;
				}
				MasterPage.ListView.ItemSelected -= ListView_ItemSelected;
				Xamarin.Forms.MasterDetailPage masterDetailPage = this as Xamarin.Forms.MasterDetailPage;
				MasterPage.ListView.ItemSelected -= ListView_ItemSelected;
				// TargetType needs a public parameterless constructor and must derive from Page;
				// otherwise the exception ends up in the catch below.
				Xamarin.Forms.Page page = (Xamarin.Forms.Page)Activator.CreateInstance(item.TargetType);
				page.Title = item.Title;
				Xamarin.Forms.NavigationPage.SetHasNavigationBar(page, false);
				masterDetailPage.Detail = page;
				// Hides the master menu so the new detail page is visible.
				masterDetailPage.IsPresented = false;
				MasterPage.ListView.ItemSelected += ListView_ItemSelected;
				// Clearing the selection lets the same item be picked again; it re-raises
				// ItemSelected with a null item, which the check above returns from.
				MasterPage.ListView.SelectedItem = null;
				GC.Collect();
			}
			catch (Exception)
			{

			}
		}
	}
}
