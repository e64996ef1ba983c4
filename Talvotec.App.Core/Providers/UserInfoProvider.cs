/*
 * Fetches the logged-in user's basic info from UserInfoService, or reads it from the Repository
 * cache, using the same Internal/External pattern as the test result provider. An external call
 * needs internet access and a valid session. It maps only Id and WH_inschrijvingen and writes the
 * result into the cache before returning it.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvotec.App.Core.Enum;
using Talvotec.App.Core.Helpers;
using Talvotec.App.Core.Model.Domain;
using Talvotec.App.Core.Model.UserInfo;
using Talvotec.App.Core.Services;
using static Talvotec.App.Core.Storage.Repository;
using Repository = Talvotec.App.Core.Storage.Repository;
using Xamarin.Essentials;

namespace Talvotec.App.Core.Providers
{
    public class UserInfoProvider
    {
        private readonly UserInfoService _userInfoService;
        private readonly ILogger<UserInfoProvider> _logger = ApplicationInsights.GetLoggerFactory().CreateLogger<UserInfoProvider>();

        public UserInfoProvider(UserInfoService userInfoService)
        {
            _userInfoService = userInfoService;
        }

        public async Task<UserInfoModel> GetBasicInfoForUserAsync(Source source)
        {
            // Starts as a new empty model, so when the device is offline or not authenticated the
            // caller gets a model with a null Id rather than the cached one.
            UserInfoModel result = new UserInfoModel();
            string json = string.Empty;

            try
            {
                switch (source)
                {
                    case Source.Internal:
                        result = GetRepositoryUserInfo();
                        break;
                    case Source.External:
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet && Authentication.Instance.Valid)
                        {
                            json = await _userInfoService
                                .GetBasicInfoForUser(Authentication.Instance.AuthHeader, Authentication.Instance.LoggedInUser)
                                .ConfigureAwait(false);

                            // A JSON null payload yields a null userInfo; reading its id then
                            // throws NullReferenceException, which the JSON catch does not log.
                            UserInfoInfoModel userInfo = JsonConvert.DeserializeObject<UserInfoInfoModel>(json);

                            result.Id = userInfo.id;
                            result.WH_inschrijvingen = userInfo.WH_inschrijvingen;

                            // The same instance is cached and returned, and its Synchronized value
                            // is never set here, so it keeps its default.
                            SetRepositoryUserInfo(result);
                        }
                        break;
                    default:
                        result = new UserInfoModel();
                        break;
                }
            }
            catch (JsonException e)
            {
                // Logs the raw payload and user id, then rethrows.
                AnalyticsManager.TrackError(_logger, e, new Dictionary<string, string>
                {
                    { "Json", json },
                    { "UserId", Authentication.Instance.LoggedInUser }
                });
                throw;
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }

        private UserInfoModel GetRepositoryUserInfo()
        {
            return TalvotecData.UserInfo;
        }

        private void SetRepositoryUserInfo(UserInfoModel userInfo)
        {
            TalvotecData.UserInfo = userInfo;
            Repository.SaveAppCache();
        }
    }
}
