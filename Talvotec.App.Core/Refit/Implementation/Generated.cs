/*
 * Turns calls on the app's service interfaces into HTTP requests by handing each call to a Refit
 * request builder. Each nested class implements one interface and keeps the HttpClient and
 * IRequestBuilder it is constructed with. Each method packs the call's arguments into an object
 * array and asks the builder for a request function keyed by method name and parameter types. It
 * then runs that function against the client and awaits the Task<String> it returns. Every
 * operation appears twice, as a public method and as an explicit interface implementation with the
 * same body, so the outcome is the same whichever way it is reached.
 */
namespace Refit.Implementation {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Reflection;
    using System.Runtime.ExceptionServices;
    using System.Threading.Tasks;
    
    using global::Refit;
    
    using Talvotec.App.CoreRefitInternalGenerated;
    
    #pragma warning disable
    /// <summary>
    /// Static container for the service implementations. The attributes keep it out of coverage
    /// reports, make the debugger step over it and hide it from editor completion. Preserve refers
    /// to the attribute declared at the end of this file.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    [Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    static class Generated {
    
        /// <summary>
        /// Implements IAppSettingsService with a single operation. Its layout of builder field,
        /// client property, public method and explicit method is the one every other nested class
        /// repeats, so a change to how requests run here should be mirrored in all of them.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        class TalvotecAppCoreInterfacesIAppSettingsService : Talvotec.App.Core.Interfaces.IAppSettingsService
        {
            /// <summary>
            /// Resolves an interface method name plus parameter types to a function that sends the
            /// request. It is set once in the constructor and shared by every call on this
            /// instance.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <summary>
            /// Stores both dependencies without checking them, so a null client or builder only
            /// shows up when a method first uses it.
            /// </summary>
            public TalvotecAppCoreInterfacesIAppSettingsService (HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
            
            /// <summary>
            /// Read-only after construction. Every request function on this instance receives this
            /// client, so the base address and default headers it carries are what the requests go
            /// out with.
            /// </summary>
            public HttpClient Client { get; }
            
            
            
            
            /// <summary>
            /// The arguments array must list values in the same order as the Type array and the
            /// interface's parameter list, because the builder's function reads them by position.
            /// Example: GetAppSettings("42") yields arguments ["42"] and the type list [String].
            /// </summary>
            public async Task<String> GetAppSettings (String userId)
            {
                var arguments = new object[] { userId };
                // The builder resolves the request definition from this name and type list, so
                // both must agree exactly with the interface declaration. Renaming the interface
                // method without changing this string breaks the lookup.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetAppSettings", new Type[] { typeof(String) });
                try {
                    // The function returns object, so the cast fixes the expected result type;
                    // anything other than Task<String> would fail here with InvalidCastException.
                    // ConfigureAwait(false) lets the continuation resume without returning to the
                    // caller's synchronization context.
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    // A bare throw rethrows the same exception with its original stack trace, so
                    // callers see failures from sending the request or reading the response as the
                    // request function raised them.
                    throw;
                }
            }
            
            /// <summary>
            /// Reached when the object is used through IAppSettingsService. It repeats the public
            /// method's body instead of calling it, so an edit to one has to be copied into the
            /// other.
            /// </summary>
            async Task<String> Talvotec.App.Core.Interfaces.IAppSettingsService.GetAppSettings (String userId)
            {
                var arguments = new object[] { userId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetAppSettings", new Type[] { typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
        }
    
        /// <summary>
        /// Implements ICourseResultService with one operation that takes four string parameters.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        class TalvotecAppCoreInterfacesICourseResultService : Talvotec.App.Core.Interfaces.ICourseResultService
        {
            /// <summary>
            /// Same role as in the other services: maps a method name and type list to the function
            /// that performs the request.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <summary>
            /// Keeps the client and builder as given; no request is built or sent until a method is
            /// called.
            /// </summary>
            public TalvotecAppCoreInterfacesICourseResultService (HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
            
            /// <summary>
            /// Passed as the first argument to every request function this instance runs.
            /// </summary>
            public HttpClient Client { get; }
            
            
            
            
            /// <summary>
            /// Because all four parameters are String, swapping two of them still compiles but
            /// places the values in the wrong request slots. Example: GetCourseResults(h, "7", "x",
            /// "en") yields arguments [h, "7", "x", "en"] in that exact order.
            /// </summary>
            public async Task<String> GetCourseResults (String authHeader, String userId, String isat, String culture)
            {
                var arguments = new object[] { authHeader, userId, isat, culture };
                // Four typeof(String) entries, one per parameter, in declaration order; the count
                // must equal the length of the arguments array above.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCourseResults", new Type[] { typeof(String), typeof(String), typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    // Rethrows without wrapping, so the exception type a caller catches is
                    // whatever the request function threw.
                    throw;
                }
            }
            
            /// <summary>
            /// Explicit interface version with an identical body; callers holding an
            /// ICourseResultService reference end up here.
            /// </summary>
            async Task<String> Talvotec.App.Core.Interfaces.ICourseResultService.GetCourseResults (String authHeader, String userId, String isat, String culture)
            {
                var arguments = new object[] { authHeader, userId, isat, culture };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCourseResults", new Type[] { typeof(String), typeof(String), typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
        }
    
        /// <summary>
        /// Implements INewsService, whose single operation mixes string parameters with a bool.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        class TalvotecAppCoreInterfacesINewsService : Talvotec.App.Core.Interfaces.INewsService
        {
            /// <summary>
            /// Builder shared by both versions of GetNewsItems on this instance.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <summary>
            /// Stores the dependencies for later use by the request function.
            /// </summary>
            public TalvotecAppCoreInterfacesINewsService (HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
            
            /// <summary>
            /// Client used for every news request made through this instance.
            /// </summary>
            public HttpClient Client { get; }
            
            
            
            
            /// <summary>
            /// The bool is boxed into the object array alongside the strings, and the type list
            /// declares it as bool so the lookup matches the interface signature. Example:
            /// GetNewsItems(h, "7", "en", true) yields arguments [h, "7", "en", true].
            /// </summary>
            public async Task<String> GetNewsItems (String authHeader, String userId, String culture, bool onlyNotExpired)
            {
                var arguments = new object[] { authHeader, userId, culture, onlyNotExpired };
                // The last entry is typeof(bool), not String; declaring it as String would no
                // longer match the interface method.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetNewsItems", new Type[] { typeof(String), typeof(String), typeof(String), typeof(bool) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    // Rethrows with the original stack trace intact.
                    throw;
                }
            }
            
            /// <summary>
            /// Explicit implementation that duplicates the public body for calls made through
            /// INewsService.
            /// </summary>
            async Task<String> Talvotec.App.Core.Interfaces.INewsService.GetNewsItems (String authHeader, String userId, String culture, bool onlyNotExpired)
            {
                var arguments = new object[] { authHeader, userId, culture, onlyNotExpired };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetNewsItems", new Type[] { typeof(String), typeof(String), typeof(String), typeof(bool) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
        }
    
        /// <summary>
        /// Implements IRoosterFunctionsService with one operation that takes three strings.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        class TalvotecAppCoreInterfacesIRoosterFunctionsService : Talvotec.App.Core.Interfaces.IRoosterFunctionsService
        {
            /// <summary>
            /// Maps RoosterRegisterAndSendMail and its types to the request function.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <summary>
            /// Stores the dependencies; nothing is sent until the method runs.
            /// </summary>
            public TalvotecAppCoreInterfacesIRoosterFunctionsService (HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
            
            /// <summary>
            /// Client handed to the request function on each call.
            /// </summary>
            public HttpClient Client { get; }
            
            
            
            
            /// <summary>
            /// Here culture comes before userId, unlike the GetCourseResults and GetNewsItems
            /// methods in this file. The arguments array follows this method's own order:
            /// authHeader, culture, userId.
            /// </summary>
            public async Task<String> RoosterRegisterAndSendMail (String authHeader, String culture, String userId)
            {
                var arguments = new object[] { authHeader, culture, userId };
                // Three String types matching the three values above; name and types together
                // select the request definition.
                var func = requestBuilder.BuildRestResultFuncForMethod("RoosterRegisterAndSendMail", new Type[] { typeof(String), typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    // Failures reach the caller unchanged.
                    throw;
                }
            }
            
            /// <summary>
            /// Explicit interface copy; its argument order has to stay in step with the public
            /// method.
            /// </summary>
            async Task<String> Talvotec.App.Core.Interfaces.IRoosterFunctionsService.RoosterRegisterAndSendMail (String authHeader, String culture, String userId)
            {
                var arguments = new object[] { authHeader, culture, userId };
                var func = requestBuilder.BuildRestResultFuncForMethod("RoosterRegisterAndSendMail", new Type[] { typeof(String), typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
        }
    
        /// <summary>
        /// Implements IScheduleService with five operations. Each one has a public method and an
        /// explicit counterpart with the same body.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        class TalvotecAppCoreInterfacesIScheduleService : Talvotec.App.Core.Interfaces.IScheduleService
        {
            /// <summary>
            /// One builder serves all five operations, each selected by its own name and type list.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <summary>
            /// Both dependencies are stored for use by every schedule call.
            /// </summary>
            public TalvotecAppCoreInterfacesIScheduleService (HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
            
            /// <summary>
            /// Shared by all schedule requests on this instance.
            /// </summary>
            public HttpClient Client { get; }
            
            
            
            /// <summary>
            /// Takes only authHeader, so the arguments array has one element and the type list has
            /// one entry.
            /// </summary>
            public async Task<String> GetClasses (String authHeader)
            {
                var arguments = new object[] { authHeader };
                // Looked up by name and a single String type.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetClasses", new Type[] { typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    // Rethrows the original exception.
                    throw;
                }
            }
            
            /// <summary>
            /// Same shape as GetClasses; it differs only in the method name passed to the builder,
            /// which selects a different request definition.
            /// </summary>
            public async Task<String> GetCourses (String authHeader)
            {
                var arguments = new object[] { authHeader };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCourses", new Type[] { typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    // Rethrows the original exception.
                    throw;
                }
            }
            
            /// <summary>
            /// fromTime is a long and is boxed into the array. Its type entry must be typeof(long);
            /// a mismatched type list would no longer match the interface method. Example: (h,
            /// "c1", 1000, "q") yields arguments [h, "c1", 1000L, "q"].
            /// </summary>
            public async Task<String> GetClassActivities (String authHeader, String classId, long fromTime, String query)
            {
                var arguments = new object[] { authHeader, classId, fromTime, query };
                // Types listed in parameter order: String, String, long, String.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetClassActivities", new Type[] { typeof(String), typeof(String), typeof(long), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    // Rethrows the original exception.
                    throw;
                }
            }
            
            /// <summary>
            /// Same signature pattern as GetClassActivities, with courseId in the second slot and a
            /// different method name selecting the request.
            /// </summary>
            public async Task<String> GetCourseActivities (String authHeader, String courseId, long fromTime, String query)
            {
                var arguments = new object[] { authHeader, courseId, fromTime, query };
                // Name and type list must match the GetCourseActivities declaration in the
                // interface.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCourseActivities", new Type[] { typeof(String), typeof(String), typeof(long), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    // Rethrows the original exception.
                    throw;
                }
            }
            
            /// <summary>
            /// Three strings in the order authHeader, userId, culture.
            /// </summary>
            public async Task<String> GetActivitiesForUser (String authHeader, String userId, String culture)
            {
                var arguments = new object[] { authHeader, userId, culture };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetActivitiesForUser", new Type[] { typeof(String), typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    // Rethrows the original exception.
                    throw;
                }
            }
            
            /// <summary>
            /// The explicit implementations that follow mirror the five public methods one for one,
            /// and are the versions reached through an IScheduleService reference.
            /// </summary>
            async Task<String> Talvotec.App.Core.Interfaces.IScheduleService.GetClasses (String authHeader)
            {
                var arguments = new object[] { authHeader };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetClasses", new Type[] { typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
            
            async Task<String> Talvotec.App.Core.Interfaces.IScheduleService.GetCourses (String authHeader)
            {
                var arguments = new object[] { authHeader };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCourses", new Type[] { typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
            
            /// <summary>
            /// Keeps the long fromTime entry in both the arguments and the type list, as the public
            /// version does.
            /// </summary>
            async Task<String> Talvotec.App.Core.Interfaces.IScheduleService.GetClassActivities (String authHeader, String classId, long fromTime, String query)
            {
                var arguments = new object[] { authHeader, classId, fromTime, query };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetClassActivities", new Type[] { typeof(String), typeof(String), typeof(long), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
            
            async Task<String> Talvotec.App.Core.Interfaces.IScheduleService.GetCourseActivities (String authHeader, String courseId, long fromTime, String query)
            {
                var arguments = new object[] { authHeader, courseId, fromTime, query };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCourseActivities", new Type[] { typeof(String), typeof(String), typeof(long), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
            
            /// <summary>
            /// Last explicit member of this class; same body as the public GetActivitiesForUser.
            /// </summary>
            async Task<String> Talvotec.App.Core.Interfaces.IScheduleService.GetActivitiesForUser (String authHeader, String userId, String culture)
            {
                var arguments = new object[] { authHeader, userId, culture };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetActivitiesForUser", new Type[] { typeof(String), typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
        }
    
        /// <summary>
        /// Implements ISettingService with two reads and one write, each routed through the same
        /// builder.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        class TalvotecAppCoreInterfacesISettingService : Talvotec.App.Core.Interfaces.ISettingService
        {
            /// <summary>
            /// Selects among GetSetting, GetAllSettings and PutSetting by name and types.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <summary>
            /// Stores the dependencies for all three setting operations.
            /// </summary>
            public TalvotecAppCoreInterfacesISettingService (HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
            
            /// <summary>
            /// Client used for every setting request.
            /// </summary>
            public HttpClient Client { get; }
            
            
            
            /// <summary>
            /// Reads a single setting identified by userId and settingId.
            /// </summary>
            public async Task<String> GetSetting (String authHeader, String userId, String settingId)
            {
                var arguments = new object[] { authHeader, userId, settingId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetSetting", new Type[] { typeof(String), typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
            
            /// <summary>
            /// Two-parameter variant with no settingId, so its array and type list each have two
            /// entries.
            /// </summary>
            public async Task<String> GetAllSettings (String authHeader, String userId)
            {
                var arguments = new object[] { authHeader, userId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetAllSettings", new Type[] { typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
            
            /// <summary>
            /// The new value travels as the fourth argument. Since every parameter is String,
            /// keeping settingId and value in this order is what keeps them in their intended
            /// request slots.
            /// </summary>
            public async Task<String> PutSetting (String authHeader, String userId, String settingId, String value)
            {
                var arguments = new object[] { authHeader, userId, settingId, value };
                var func = requestBuilder.BuildRestResultFuncForMethod("PutSetting", new Type[] { typeof(String), typeof(String), typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    // A failed write surfaces to the caller as the request function's own
                    // exception.
                    throw;
                }
            }
            
            /// <summary>
            /// The explicit implementations below repeat the three public bodies for calls made
            /// through ISettingService.
            /// </summary>
            async Task<String> Talvotec.App.Core.Interfaces.ISettingService.GetSetting (String authHeader, String userId, String settingId)
            {
                var arguments = new object[] { authHeader, userId, settingId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetSetting", new Type[] { typeof(String), typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
            
            async Task<String> Talvotec.App.Core.Interfaces.ISettingService.GetAllSettings (String authHeader, String userId)
            {
                var arguments = new object[] { authHeader, userId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetAllSettings", new Type[] { typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
            
            async Task<String> Talvotec.App.Core.Interfaces.ISettingService.PutSetting (String authHeader, String userId, String settingId, String value)
            {
                var arguments = new object[] { authHeader, userId, settingId, value };
                var func = requestBuilder.BuildRestResultFuncForMethod("PutSetting", new Type[] { typeof(String), typeof(String), typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
        }
    
        /// <summary>
        /// Implements IStudyService with one operation that takes three strings.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        class TalvotecAppCoreInterfacesIStudyService : Talvotec.App.Core.Interfaces.IStudyService
        {
            /// <summary>
            /// Builder used for GetStudiesForUser.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <summary>
            /// Stores the dependencies without checks.
            /// </summary>
            public TalvotecAppCoreInterfacesIStudyService (HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
            
            /// <summary>
            /// Client passed to each study request.
            /// </summary>
            public HttpClient Client { get; }
            
            
            
            
            /// <summary>
            /// Arguments in the order authHeader, userId, culture, matching the three String types.
            /// </summary>
            public async Task<String> GetStudiesForUser (String authHeader, String userId, String culture)
            {
                var arguments = new object[] { authHeader, userId, culture };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetStudiesForUser", new Type[] { typeof(String), typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    // Rethrows the original exception.
                    throw;
                }
            }
            
            /// <summary>
            /// Explicit interface copy of GetStudiesForUser.
            /// </summary>
            async Task<String> Talvotec.App.Core.Interfaces.IStudyService.GetStudiesForUser (String authHeader, String userId, String culture)
            {
                var arguments = new object[] { authHeader, userId, culture };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetStudiesForUser", new Type[] { typeof(String), typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
        }
    
        /// <summary>
        /// Implements ITestResultService with two operations, one of which takes an int.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        class TalvotecAppCoreInterfacesITestResultService : Talvotec.App.Core.Interfaces.ITestResultService
        {
            /// <summary>
            /// Builder shared by both test-result operations.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <summary>
            /// Stores the dependencies for both operations.
            /// </summary>
            public TalvotecAppCoreInterfacesITestResultService (HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
            
            /// <summary>
            /// Client used for test-result requests.
            /// </summary>
            public HttpClient Client { get; }
            
            
            
            
            /// <summary>
            /// limit is boxed as an int, and the type list ends in typeof(int) to match. Example:
            /// (h, "7", "en", 5) yields arguments [h, "7", "en", 5].
            /// </summary>
            public async Task<String> GetTestResultsLast (String authHeader, String userId, String culture, int limit)
            {
                var arguments = new object[] { authHeader, userId, culture, limit };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetTestResultsLast", new Type[] { typeof(String), typeof(String), typeof(String), typeof(int) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
            
            /// <summary>
            /// Five string parameters; the array and the type list both have five entries and must
            /// stay in this order.
            /// </summary>
            public async Task<String> GetTestResultsAll (String authHeader, String userId, String isat, String courseAbbr, String culture)
            {
                var arguments = new object[] { authHeader, userId, isat, courseAbbr, culture };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetTestResultsAll", new Type[] { typeof(String), typeof(String), typeof(String), typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    // Rethrows the original exception.
                    throw;
                }
            }
            
            /// <summary>
            /// The explicit implementations below mirror the two public methods, including the int
            /// entry in the type list.
            /// </summary>
            async Task<String> Talvotec.App.Core.Interfaces.ITestResultService.GetTestResultsLast (String authHeader, String userId, String culture, int limit)
            {
                var arguments = new object[] { authHeader, userId, culture, limit };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetTestResultsLast", new Type[] { typeof(String), typeof(String), typeof(String), typeof(int) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
            
            async Task<String> Talvotec.App.Core.Interfaces.ITestResultService.GetTestResultsAll (String authHeader, String userId, String isat, String courseAbbr, String culture)
            {
                var arguments = new object[] { authHeader, userId, isat, courseAbbr, culture };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetTestResultsAll", new Type[] { typeof(String), typeof(String), typeof(String), typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
        }
    
        /// <summary>
        /// Implements IUserInfoService with one operation that takes two strings.
        /// </summary>
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        class TalvotecAppCoreInterfacesIUserInfoService : Talvotec.App.Core.Interfaces.IUserInfoService
        {
            /// <summary>
            /// Builder used for GetBasicInfoForUser.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <summary>
            /// Stores the dependencies without checks.
            /// </summary>
            public TalvotecAppCoreInterfacesIUserInfoService (HttpClient client, IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }
            
            /// <summary>
            /// Client passed to the request function.
            /// </summary>
            public HttpClient Client { get; }
            
            
            
            /// <summary>
            /// Two arguments in the order authHeader, userId, matching two String types.
            /// </summary>
            public async Task<String> GetBasicInfoForUser (String authHeader, String userId)
            {
                var arguments = new object[] { authHeader, userId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetBasicInfoForUser", new Type[] { typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    // Rethrows the original exception.
                    throw;
                }
            }
            
            /// <summary>
            /// Explicit interface copy reached through an IUserInfoService reference.
            /// </summary>
            async Task<String> Talvotec.App.Core.Interfaces.IUserInfoService.GetBasicInfoForUser (String authHeader, String userId)
            {
                var arguments = new object[] { authHeader, userId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetBasicInfoForUser", new Type[] { typeof(String), typeof(String) });
                try {
                    return await ((Task<String>)func(Client, arguments)).ConfigureAwait (false);
                }
                catch (Exception ex) {
                    throw;
                }
            }
        }
        
    }
}

namespace Talvotec.App.CoreRefitInternalGenerated {
    using System;
    
    /// <summary>
    /// Defines the attribute applied as [Preserve] to every class above. It can mark classes,
    /// constructors, delegates, enums, events, fields, interfaces, methods, properties and structs,
    /// and has no behaviour of its own.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.AttributeUsage(
        global::System.AttributeTargets.Class |
        global::System.AttributeTargets.Constructor |
        global::System.AttributeTargets.Delegate |
        global::System.AttributeTargets.Enum |
        global::System.AttributeTargets.Event |
        global::System.AttributeTargets.Field |
        global::System.AttributeTargets.Interface |
        global::System.AttributeTargets.Method |
        global::System.AttributeTargets.Property |
        global::System.AttributeTargets.Struct)]
    sealed class PreserveAttribute : Attribute {
        /// <summary>
        /// Public field that defaults to false; none of the [Preserve] uses in this file set it.
        /// </summary>
        public bool AllMembers;
        /// <summary>
        /// Also defaults to false and is likewise left unset by every use above.
        /// </summary>
        public bool Conditional;
    }
}
#pragma warning restore
