/*
 * Holds the data for one menu list entry; TargetType defaults to MenuPageDetail and is the page
 * type MenuPage creates on selection.
 */
using Xamarin.Forms.Xaml;
using System;

namespace Alvonia.TortaNiaMobile.Views.Menu
{
	public class MenuPageMenuItem
	{
		public MenuPageMenuItem()
		{
			TargetType = typeof(MenuPageDetail);
		}
		public int Id { get; set; }
		public string Title { get; set; }
		public string Icon { get; set; }

		public Type TargetType { get; set; }

		public int FontSize { get; set; }
	}
}
