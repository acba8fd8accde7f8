/*
 * Fills the mailbox list with three hard-coded unsent forms and enables row taps, which only trace
 * the selected form's fault title.
 */
using System.Collections.Generic;
using SelteTec.Data.API;
using SelteTec.Pages.ServiceForms.Base;
using Xamarin.Forms;

namespace SelteTec.Pages.ServiceForms
{
	public class ServiceFormOutbox : ServiceFormsMailboxBase
	{
		public ServiceFormOutbox() : base("Service Form Outbox")
		{
			base.Title = "Outbox";
			// This runs after the base constructor, but taps can only arrive later, so
			// SelectedServiceForm still receives every tapped row.
			canSelectRows = true;
		}

		protected override IList<ServiceForm> ServiceFormData()
		{
			return new List<ServiceForm>()
			{
				new ServiceForm() { Date = "Today", ProductName = "Benchmark 1500", FaultTitle = "Boiler Low Aiflow", Status = ServiceFormStatus.Unsent},
				new ServiceForm() { Date = "Yesterday", ProductName = "Benchmark 3000", FaultTitle = "Boiler Airflow Fault During Ignition", Status = ServiceFormStatus.Unsent},
				new ServiceForm() { Date = "10/25/2018", ProductName = "Benchmark 750", FaultTitle = "Boiler Purge Switch Open", Status = ServiceFormStatus.Unsent},
			};
		}

		protected override void SelectedServiceForm(ServiceForm form)
		{
			Trace("Selected SErvice form: ::: '" + form.FaultTitle);
		}
	}
}
