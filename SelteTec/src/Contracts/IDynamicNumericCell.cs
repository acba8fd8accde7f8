/*
 * Handlers a numeric cell needs for text entry start, each text change and completion, using
 * Xamarin.Forms event signatures.
 */
using System;
using SelteTec.UI.CustomRenderers;

using Xamarin.Forms;

namespace SelteTec.Contracts
{
	public interface IDynamicNumericCell
	{
		void OnTextEntryStarted(object sender, EventArgs args);
		void OnTextChanged(object sender, TextChangedEventArgs args);
		void OnTextEntryCompleted(object sender, EventArgs args);
	}
}
