/*
 * Builds the application object: the constructor gives the shared user a fixed manager test unit
 * as its current unit, then shows the single RootPage. App Center analytics and crash reporting
 * start in OnStart.
 */
using SelteTec.Classes;
using SelteTec.Constants;
using SelteTec.Contracts;
using SelteTec.UI;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace SelteTec {
    public class App : Application {
        public App() {
            Classes.User user = User.Instance;
            Classes.Unit unit = new Classes.Unit {
                isManager = true,
                name = "WOPR",
                unitType = UnitType.TestUnit
            };

            unit.SetUnitModel(UnitModel.Benchmark4000);
            unit.serialNumber = "U-98-7654";
            unit.temperatureScale = TemperatureScale.Fahrenheit;

            user.SetCurrentUnit(unit);

            // MainPage is the RootPage singleton, so any code that uses RootPage.Instance works
            // with the page that is actually on screen.
            MainPage = RootPage.Instance;
        }

        protected override void OnStart() {
            // Handle when your app starts
            AppCenter.Start("android=<android-app-secret>;" + "ios=<ios-app-secret>", typeof(Analytics), typeof(Crashes));
        }

        protected override void OnSleep() {
            // Handle when your app sleeps
        }

        protected override void OnResume() {
            // Handle when your app resumes
        }
    }
}
