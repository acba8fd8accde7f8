/*
 * Maps a page ID string to the page that shows it. A chain of exact string comparisons returns a
 * purpose-built page for each known ID. Any other ID falls through to a new DynamicPage that is
 * set up to load its content by that ID. DynamicPage's navigation handler passes only the selected
 * link's page ID, then sets the device item ID on the returned page itself before pushing it or
 * showing it modally.
 */
using System;
using SelteTec.Data;
using SelteTec.Data.JsonObjects;
using SelteTec.Pages.AdvancedSetup;
using SelteTec.Pages.Calibration;
using SelteTec.Pages.Diagnostics;
using SelteTec.Pages.EZSetup;
using SelteTec.Pages.EZSetup.Dynamic;
using SelteTec.Pages.UnitStatus;
using SelteTec.Structs;

namespace SelteTec.Pages
{
	/// <summary>
	/// Holds no state, and its only method is static, so callers never need an instance.
	/// </summary>
	public class TemplatedPageFactory
    {
        

        /// <summary>
        /// pageID must not be null, because the first check calls Equals on it. The comparisons are
        /// ordinal and case-sensitive, so "AS_111" does not match "as_111" and ends up as a dynamic
        /// page.
        /// </summary>
        public static BasePage GetPageInstanceWithID(string pageID, string deviceItemID = null)
        {


            // ADVANCED SETUP 
            if (pageID.Equals("as_5111"))
            {
				return new AERtrimActivationPage();
            }
            if (pageID.Equals("as_5121"))
            {
				O2ParameterDetailsPage aPage = new O2ParameterDetailsPage();
				// deviceItemID is forwarded as given, so it is null whenever the caller left out
				// the optional argument.
				aPage.SetDeviceItemID(deviceItemID);

                return aPage;
            }
            if (pageID.Equals("as_111"))
            {
                return new UnitSerialNumberPage();
            }
            if (pageID.Equals("as_221"))
            {
                return new BoilerApplicationsSettingsPage();
            }
            if (pageID.Equals("as_5121"))
            {
                return new O2ParameterDetailsPage();
            }
            
            // UNIT STATUS
			if (pageID.Equals("us_14"))
			{
                return new IgnitionSequencePage();
			}
            
            // EZ DYNAMIC 
            if (pageID.Equals("ezd_111111"))
            {
                return new BSTCascadePage();
            }
            if (pageID.Equals("ezd_01"))
            {
                return new SelectConfigurationDynamicPage();
            }
            if (pageID.Equals("ezd_2"))
            {
                return new LoadConfigurationDynamicPage();
            }
            if (pageID.Equals("ezd_3"))
            {
                return new SelectApplicationsDynamicPage();
            }
            if (pageID.Equals("ezd_31121"))
            {
                return new SpaceHeatingAnalogInputPage();
            }
            // Both IDs map to the same page type, and every call builds a fresh instance; pages
            // are never cached or reused.
            if (pageID.Equals("ezd_31151") || 
                pageID.Equals("ezd_31152"))
            {
                return new SpaceHeatingOutdoorResetPage();
            }


            // CALIBRATION 
            if (pageID.Equals("ca_111"))
            {
                return new AutomaticCombustionCalibrationPage();
            }
			if (pageID.Equals("ca_211"))
			{
                // Apart from the dynamic fallback, this and the as_5121 page are the only pages
                // here that receive the device item ID.
                ManualCombustionCalibrationPage aPage = new ManualCombustionCalibrationPage();
                aPage.SetDeviceItemID(deviceItemID);

				return aPage;
			}
			if (pageID.Equals("ca_31"))
			{
                return new TemperatureSensorListPage();
			}
			if (pageID.Equals("ca_32"))
			{
                return new O2SensorPage();
			}


            // DIAGNOSTICS 
            if (pageID.Equals("di_1"))
            {
                return new ManualRunPage();
            }
			if (pageID.Equals("di_2"))
			{
				return new FrontPanelPage();
			}
			if (pageID.Equals("di_3"))
			{
                return new AnalogOutputsRelaysMenu();
			}
			if (pageID.Equals("di_4"))
			{
                return new SubSystemMenu();
			}
			if (pageID.Equals("di_5"))
			{
                return new SystemMenuPage();
			}
			if (pageID.Equals("di_6"))
			{
                return new CommunicationsMenuPage();
			}
			if (pageID.Equals("di_321"))
			{
                return new AnalogOutputDetailsPage();
			}
			if (pageID.Equals("di_41"))
			{
                return new AirFuelValveStepperMotorPage();
			}
			if (pageID.Equals("di_42"))
			{
                return new BlowerPage();
			}
			if (pageID.Equals("di_43"))
			{
                return new IgnitionPage();
			}
			if (pageID.Equals("di_51"))
			{
                return new ProgrammedAutoRunPage();
			}
			if (pageID.Equals("di_52"))
			{
                return new PreStartUpPage();
			}






			// DYNAMIC 
			DynamicPage newPage = new DynamicPage();

            // For example, "xy_1" with no device item ID yields a DynamicPage set with
            // SetPageID("xy_1", true). Passing "ab#1" as well calls SetPageID("xy_1", false) and
            // stores "ab#1" through SetDeviceItemID.
            if (deviceItemID == null)
                newPage.SetPageID(pageID, true);
            else
            {
				// this is a DeviceItem page, and the id is GUID, which might contain "#" characters
				// which are used to build a full HTTP request for the JSON, and query string "#" chars mess that up.
				// So we keep the whole path as our dynamic page call, and then set the GUID just once
				// in the setter that adds it to the bodies content. This is a special case for 
                // DevicePageController ('dp'), using the DeviceItem GUID
                newPage.SetPageID(pageID, false);
                newPage.SetDeviceItemID(deviceItemID);
            }



			// Only the IDs are set at this point. DynamicPage builds its view later, in
			// OnJsonStringRecieved, from the JSON it receives.
			return newPage;
        }
    }
}
