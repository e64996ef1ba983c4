/*
 * Thin wrappers that send events, requests and errors to an ILogger. The event name or URL becomes
 * the message template, and the property dictionary is passed as its single argument.
 */
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace Talvotec.App.Core.Helpers
{
    public static class AnalyticsManager
    {
        public static void TrackEvent(ILogger logger, string eventName, IDictionary<string, string> properties = null)
        {
            // A null event name is logged as an empty message.
            logger.LogInformation(eventName ?? string.Empty, properties);
        }

        public static void TrackRequest(ILogger logger, string url, IDictionary<string, string> properties = null)
        {
            logger.LogInformation(url, properties);
        }

        public static void TrackError(ILogger logger, Exception exception, IDictionary<string, string> properties = null)
        {
            logger.LogError(exception, null, properties);
        }
    }
}
