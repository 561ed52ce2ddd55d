/*
 * Settings screen whose back button asks the shared view controller for a new menu view and then
 * unloads this view.
 */
using UnityEngine;
using UnityEngine.UI;

using OddOneOut.Extensions;
using OddOneOut.Core.Game;

namespace OddOneOut.Core.UI
{
	public class OddOneOutSettingsView : OddOneOutUIView
	{
		public OddOneOutSettingsView()
		{
		}

		public override void OnViewLoaded(OddOneOutUIViewController controller)
		{
			base.OnViewLoaded(controller);

			GetChild<Button>("button (back)").onClick.AddListener(() =>
			{
				ViewController.CreateView<OddOneOutMenuView>();
				ViewController.UnloadView(this);
			});
		}
	}
}
