using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;

namespace Talvotec.App.Core.Helpers
{
    /// <summary>
    /// Stamps every telemetry item with this device's id.
    /// </summary>
    public class TelemetryInitializer : ITelemetryInitializer
    {
        public void Initialize(ITelemetry telemetry)
        {
            telemetry.Context.Device.Id = Settings.DeviceID.ToString();
        }
    }
}
