/*
 * Builds a logger factory whose only provider sends log entries to Application Insights. Each call
 * creates a new factory, and the providers in this code call it once per instance to get their
 * logger.
 */
using Microsoft.ApplicationInsights;
using System;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.ApplicationInsights;

namespace Talvotec.App.Core.Helpers
{
    public static class ApplicationInsights
    {
        public static ILoggerFactory GetLoggerFactory()
        {
            var loggerFactory = LoggerFactory.Create(logging =>
            { 
                logging.AddApplicationInsights(configuration =>
                {
                    // Adds a TelemetryInitializer to the configuration used by this provider.
                    configuration.TelemetryInitializers.Add(new TelemetryInitializer());
                    configuration.ConnectionString = "InstrumentationKey=00000000-0000-0000-0000-000000000000;IngestionEndpoint=https://westeurope-5.in.applicationinsights.azure.com/;LiveEndpoint=https://westeurope.livediagnostics.monitor.azure.com/;ApplicationId=00000000-0000-0000-0000-000000000000";
                },
                options =>
                {
                    // Buffered telemetry is flushed when the provider is disposed, so entries
                    // logged just before the factory is disposed are still sent.
                    options.FlushOnDispose = true;
                });
            });

            return loggerFactory;
        }
    }
}
