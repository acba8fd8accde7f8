/*
 * Lets the user set an O2 target and a lower and upper limit around it. Each change is sent to the
 * device under its own control ID taken from the JSON. An inc/dec control holds the target and
 * keeps it at least db away from both min and max. The lower slider runs from min up to the
 * target, the upper slider runs from the target up to max, and changing the target moves those
 * shared slider bounds. While either slider has focus, refresh polling is paused.
 */
using SelteTec.Constants;
using SelteTec.Data.JsonObjects;
using SelteTec.Data.JsonObjects.AdvancedSetup;
using SelteTec.Structs;
using SelteTec.UI.Factories;
using SelteTec.UI.Factories.IncDec;
using SelteTec.UI.Factories.SliderView;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace SelteTec.Pages.AdvancedSetup
{
	public class O2ParameterDetailsPage : BasePage
	{
		/// <summary>
		/// Kept as fields because OnIncDecValueChanged adjusts both sliders' ranges whenever the
		/// target changes.
		/// </summary>
		private SliderView lowerLimitSlider;
		private SliderView upperLimitSlider;

		public O2ParameterDetailsPage() : base("O2 Parameter Details")
		{
			SetPageID("as_5121", false);
		}

		protected override void OnJsonStringRecieved(string jsonString)
		{
			JsonCustomPage json = JsonConvert.DeserializeObject<JsonCustomPage>(jsonString);
			ConfigureWithBaseJson(json);

			try
			{
				JsonO2ParameterDetails o2Json = JsonConvert.DeserializeObject<JsonO2ParameterDetails>(jsonString);

				double initialMinValue = o2Json.min;
				double initialMaxValue = o2Json.max;

				double incDecInitialValue = o2Json.ot;
				// Example: min 20, max 80 and db 5 give a target range of 25 to 75.
				double incDecMinValue = initialMinValue + o2Json.db;
				double incDecMaxValue = initialMaxValue - o2Json.db;

				double lowerSliderInitialValue = o2Json.ll;
				double lowerSliderMinValue = o2Json.min;

				StackLayout mainStack = new StackLayout() { VerticalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(0, 40, 0, 100), BackgroundColor = Color.Transparent, Spacing = 30 };

				lowerLimitSlider = new SliderView() { VerticalOptions = LayoutOptions.CenterAndExpand, ControlID = o2Json.llcid };
				// The lower slider spans min up to the current target ot, starts at ll and moves
				// in steps of 1.
				lowerLimitSlider.DrawSlider(lowerSliderMinValue, incDecInitialValue, lowerSliderInitialValue, 1, "%", false, GetTerm("ll"));
				lowerLimitSlider.SliderFocused += PauseRefreshPolls;
				lowerLimitSlider.SliderUnfocused += ResumeRefreshPolls;
				lowerLimitSlider.SliderValueChanged += OnLowerLimitSliderValueChanged;

				mainStack.Children.Add(lowerLimitSlider);


				IncDecView incDecView = new IncDecView() { ControlID = o2Json.otcid };
				incDecView.SetValuesAndDraw(incDecMinValue, incDecMaxValue, o2Json.ot, 1, true, "%", GetTerm("ot"));
				incDecView.VerticalOptions = LayoutOptions.CenterAndExpand;
				incDecView.ValueChanged += OnIncDecValueChanged;
				mainStack.Children.Add(incDecView);


				upperLimitSlider = new SliderView() { VerticalOptions = LayoutOptions.CenterAndExpand, ControlID = o2Json.ulcid };
				// The upper slider spans the target ot up to max and starts at ul.
				upperLimitSlider.DrawSlider(o2Json.ot, o2Json.max, o2Json.ul, 1, "%", false, GetTerm("ul"));
				upperLimitSlider.SliderFocused += PauseRefreshPolls;
				upperLimitSlider.SliderUnfocused += ResumeRefreshPolls;
				upperLimitSlider.SliderValueChanged += OnUpperLimitSliderValueChanged;

				mainStack.Children.Add(upperLimitSlider);

				Content = GetMainScrollViewWithJson(json, mainStack, null);
			}
			catch { }
		}

		private void OnIncDecValueChanged(object sender, EventArgs args)
		{
			var s = sender as IncDecView;
			double value = s.Value;
			string sendValue = s.StringValue;

			user.SendJsonControlCommand(s.ControlID, sendValue);

			// The target is sent first, then the limits are kept on either side of it: a target of
			// 50 sets the lower slider's maximum and the upper slider's minimum to 50.
			lowerLimitSlider.UpdateMax(value);
			upperLimitSlider.UpdateMin(value);
		}

		private void OnLowerLimitSliderValueChanged(object sender, EventArgs args)
		{

			string value = lowerLimitSlider.StringValue;

			user.SendJsonControlCommand(lowerLimitSlider.ControlID, value);
		}

		private void OnUpperLimitSliderValueChanged(object sender, EventArgs args)
		{

			string value = upperLimitSlider.StringValue;

			user.SendJsonControlCommand(upperLimitSlider.ControlID, value);
		}
	}
}
