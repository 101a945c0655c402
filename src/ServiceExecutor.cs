/*
 * Starts service calls through IServiceCenter, retries failed ones, and turns replies into parsed
 * models and events. Execute stores the parameters and a zeroed retry count for each service id,
 * Call fetches a fresh call and sends those parameters, and the complete and cancel handlers
 * either dispatch the response by service id or retry before asking ISceneUpdater to reload game
 * data. Deferred results arrive through ProcessUnusedServices, which skips operation ids already
 * applied. Player and guild replies are parsed into UserInfo and cached GuildInfo objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Guilds.Models;
using System.Collections;

public class ServiceExecutor : ServiceBase, IServiceExecutor
{
	const int MaxGuildInfos = 1000;
	/// <summary>
	/// Calls started by Execute that have not yet completed or failed; Reset disposes whatever
	/// remains here.
	/// </summary>
	private List<AServiceCall> _aServiceCalls = new List<AServiceCall>();
	private readonly CacheStorage1<Guilds.Models.GuildInfo> _guildInfos = new CacheStorage1<Guilds.Models.GuildInfo>(MaxGuildInfos);

	public event Action<Dictionary<string, UserInfo>> OnPlayerInfoReceived;
	public event Action<GuildInfoResponse> OnGuildInfoReceived;
	public event Action<AJSValue> OnLeaderboardsReceived;
	public event Action<AJSValue> OnTournamentTopReceived;
	public event Action<GetHybridUsersResponse> OnHybridIdReceived;
	public event Action OnLeagueReceived;

	/// <summary>
	/// Operation ids of deferred results that were applied; ProcessUnusedServices skips these so
	/// the same operation id is not applied twice.
	/// </summary>
	private readonly List<int> _usedOperationIds = new List<int>();
	private readonly List<CustomService> _blockedService = new List<CustomService>();

	public override void OnContainerSet()
	{
		base.OnContainerSet();
		Locator.Services = this;
	}

	public CacheStorage1<Guilds.Models.GuildInfo> GuildInfosCache
	{
		get { return _guildInfos; }
	}

	public ServiceExecutor()
	{
	}

	#region IServiceExecutor implementation

	public void BlockService(CustomService service)
	{
		if (!_blockedService.Contains(service))
		{
			DebugLogs.D.Log("Services", string.Format("Blocked service : {0} ", MessageAttribute.GetMessageByEnum(service)));
			_blockedService.Add(service);
		}
	}

	public void UnblockService(CustomService service)
	{
		if (_blockedService.Contains(service))
		{
			DebugLogs.D.Log("Services", string.Format("Restored service: {0} ", MessageAttribute.GetMessageByEnum(service)));
			_blockedService.Remove(service);
		}
	}

	private bool ServiceIsBlocked(CustomService service)
	{
		return _blockedService.Contains(service);
	}

	/// <summary>
	/// Retry counter and, below it, the last parameters. Both are keyed by service id, so a second
	/// Execute for a service still in flight resets the counter and replaces the parameters its
	/// retries will send.
	/// </summary>
	private readonly Dictionary<CustomService, int> _retryCount = new Dictionary<CustomService, int>();

	#region params callbacks

	private readonly Dictionary<CustomService, object> _serviceParams = new Dictionary<CustomService, object>();

	#endregion

	/// <summary>
	/// Retries resend the parameters stored here, which is why they are kept per service rather
	/// than per call.
	/// </summary>
	public AServiceCall Execute(CustomService serviceId, object _params)
	{
		_retryCount[serviceId] = 0;
		_serviceParams[serviceId] = _params;
		var serviceCall = Call(serviceId);
		_aServiceCalls.Add(serviceCall);
		return serviceCall;
	}

	/// <summary>
	/// Each attempt asks ServiceCenter for a new call object, whose own handlers are attached
	/// first. This method then adds the executor's handlers and sends the stored parameters.
	/// </summary>
	private AServiceCall Call(CustomService serviceId)
	{
		var serviceCall = Use<IServiceCenter>().GetServiceCall(serviceId);
		serviceCall.OnComplete += OnServiceCallComplete;
		serviceCall.OnCancel += OnServiceCallFail;
		serviceCall.Call(_serviceParams[serviceId]);
		return serviceCall;
	}

	private void OnServiceCallComplete(ATask task)
	{
		var call = task as AServiceCall;
		if (call == null)
		{
			throw new Exception("call must be AServiceCall in OnServiceCallFail");
		}
		_aServiceCalls.Remove(call);
		call.OnComplete -= OnServiceCallComplete;
		call.OnCancel -= OnServiceCallFail;
		AJSValue data = call.Data;
		ServiceData serviceData = new ServiceData(data);
		// A service_id inside the response takes precedence over the id of the call that fetched
		// it.
		CustomService serviceId = serviceData.HaveServiceId ? serviceData.ServiceId : call.ServiceId;
		HandleServiceResponse(serviceId, serviceData);
	}

	public void ProcessUnusedServices(IEnumerable<UnusedServiceData> unusedServices)
	{
		if (unusedServices == null)
		{
			throw new Exception("Unused Container can't be null");
		}
		foreach (var data in unusedServices)
		{
			// Only ids whose processing returned true are recorded, so a result that was blocked
			// or unhandled is tried again in a later batch. Example: ids 5 and 7 arrive while 5's
			// service is blocked; only 7 is stored, and 5 is applied when it arrives again after
			// UnblockService.
			if (_usedOperationIds.Contains(data.OperationId))
			{
				continue;
			}
			if (ProcessUnusedService(data))
			{
				_usedOperationIds.Add(data.OperationId);
			}
		}
	}

	/// <summary>
	/// Processes the unused service.
	/// </summary>
	/// <param name="serviceData">Service data.</param>
	/// <returns>
	/// true - if service data has been applied; 
	/// false - if service data is missing, blocked or has not been applied
	/// </returns>
	private bool ProcessUnusedService(UnusedServiceData serviceData)
	{
		// A null entry or a blocked service counts as not applied, so its operation id stays
		// unrecorded.
		if (serviceData == null || ServiceIsBlocked(serviceData.Service))
		{
			return false;
		}
		switch (serviceData.Service)
		{
			case CustomService.Gift:
				var unusedGiftData = serviceData.Result;
				// A gift with gift_id but no type_id is filled in as one unrequested gift: type_id
				// copies gift_id, request is false, amount is 1 and thank is 0. A gift with
				// neither field throws.
				if (!unusedGiftData.HasProperty("type_id"))
				{
					if(unusedGiftData.HasProperty("gift_id"))
					{
						unusedGiftData.SetProperty("type_id", unusedGiftData["gift_id"]);
						unusedGiftData.SetProperty("request", Container.Use<IConfig>().Factory.CreateValue(false));
						unusedGiftData.SetProperty("amount", Container.Use<IConfig>().Factory.CreateValue(1));
						unusedGiftData.SetProperty("thank", Container.Use<IConfig>().Factory.CreateValue(0));
					}
					else
					{
						throw new Exception("No type_id in gift service result");
					}
				}
				if (!unusedGiftData.HasProperty("user_id"))
				{
					throw new Exception("No user_id in gift service result");
				}
				string giftTypeName = unusedGiftData["type_id"].AsString;
				var senderId = new UserId(unusedGiftData["user_id"].AsString);
				// Sender level defaults to 4 when it is absent.
				var senderLevel = unusedGiftData.HasProperty("sender_level") ? unusedGiftData["sender_level"].AsInt : 4;
				bool isError = unusedGiftData.HasProperty("error") && unusedGiftData["error"].AsBool;
				// The args are built from the same Result object that was just filled in, so the
				// serialized result includes the added fields.
				var serviceArgs = ParseUnusedGiftsArgs(serviceData.Result, isError);

				var unusedGiftInfo = new UnusedGiftInfo(serviceData.Service, serviceData.OperationId, giftTypeName, senderId, senderLevel, Use<IConfig>().Factory, serviceArgs);
				// The gift is reported as applied once it is queued in the player's unused gifts,
				// so its operation id is recorded.
				Use<IDataCenter>().PlayerModel.UnusedGifts.AddServiceInfo(unusedGiftInfo);
				return true;
			case CustomService.League:
				// OnLeagueReceived fires whether or not the result was applied.
				var result = SharedLogicCommands.UseServiceResult(serviceData.Service, serviceData.OperationId, serviceData.Result);
				if (OnLeagueReceived != null)
					OnLeagueReceived();
				return result;
			case CustomService.Tournament:
				// Tournament results go through the shared controller's use_service_result action.
				// Unlike the gift args, these args carry the operation id and service id.
				Dictionary<string, object> inputParamsT = ParseUnusedArgs(serviceData.Result, serviceData.OperationId, serviceData.Service);
				return Use<ISharedController>().OnAction("use_service_result", inputParamsT);
			case CustomService.TournamentReward:
				Dictionary<string, object> inputParamsTR = ParseUnusedArgs(serviceData.Result, serviceData.OperationId, serviceData.Service);
				return Use<ISharedController>().OnAction("use_service_result", inputParamsTR);
			case CustomService.Payment:
			case CustomService.GiftForReview:
			case CustomService.SharingApply:
			case CustomService.AdReward:
			case CustomService.Wish:
			case CustomService.ServiceCommand:
			case CustomService.OfferReward:
			case CustomService.GuildCreate:
			case CustomService.GuildJoinOpen:
			case CustomService.GuildRespondInvite:
			case CustomService.GuildRespondRequest:
			case CustomService.GuildKick:
			case CustomService.GuildLeave:
			case CustomService.GuildRemove:
			case CustomService.GuildPrivateMessage:
				// These services are applied directly by SharedLogicCommands, and its return value
				// decides whether the operation id is recorded.
				return SharedLogicCommands.UseServiceResult(serviceData.Service, serviceData.OperationId, serviceData.Result);
			default:
				// Unknown services are logged and return false, so they are reconsidered in every
				// later batch.
				DebugLogs.D.LogError("Services", string.Format("unknown service {0}", serviceData.Service));
				break;
		}
		return false;
	}

	private void OnServiceCallFail(ATask task)
	{
		var call = task as AServiceCall;
		if (call == null)
		{
			throw new Exception("call must be AServiceCall in OnServiceCallFail");
		}
		_aServiceCalls.Remove(call);
		call.OnComplete -= OnServiceCallComplete;
		call.OnCancel -= OnServiceCallFail;
		CustomService serviceId = call.ServiceId;
		// Execute zeroes the count, so a service gets three attempts in all. Failures at counts 0
		// and 1 retry and raise the count to 1 and 2. The third failure finds 2, which is not
		// below 2, and triggers the game data reload with SERVER_REQUEST_FAILED.
		if (_retryCount[serviceId] < 2)
		{
			_retryCount[serviceId]++;
			Call(serviceId);
		}
		else
		{
			Container.Use<ISceneUpdater>().GameDataReload("internetConnectionLostMessage", null, ServerError.SERVER_REQUEST_FAILED);
		}
	}

	private void HandleServiceResponse(CustomService serviceId, ServiceData data)
	{
		// Responses flagged as errors are dropped without dispatch.
		if (!data.Error)
		{
			DebugLogs.D.Log("Request", "handling service response: " + serviceId);
			switch (serviceId)
			{
				case CustomService.Payment:
					// Only Wp and Wp_INT builds forward the payment code to the purchase callback;
					// other builds do nothing here.
					if (Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Wp ||
						Use<IConfig>().BuildTypeId == Garsatia.Core.Config.BuildType.Wp_INT)
					{
						Use<IInAppPurchase>().PurchaseCallback(data.Result.GetProperty("payment_code").ToString());
					}
					break;
				case CustomService.AdReward:
					// Ad rewards go through the deferred-result path by wrapping the response in
					// UnusedServiceData. The applied flag is ignored, and the operation id is not
					// recorded.
					ProcessUnusedService(new UnusedServiceData(serviceId, data.Object, Container));
					break;
				case CustomService.PlayerInfo:
					if (OnPlayerInfoReceived != null)
					{
						var userInfos = ParsePlayerInfoResponse(data.Object);
						OnPlayerInfoReceived(userInfos);
					}
					break;
				case CustomService.GuildInfo:
					if (OnGuildInfoReceived != null)
					{
						GuildInfoResponse guildInfoResponse = ParseGuildInfoResponse(data.Object);
						OnGuildInfoReceived(guildInfoResponse);
					}
					break;
				case CustomService.Leaderboard:
					if (OnLeaderboardsReceived != null)
					{
						OnLeaderboardsReceived(data.Object);
					}
					break;
				case CustomService.TournamentTop:
					if (OnTournamentTopReceived != null)
					{
						OnTournamentTopReceived(data.Object);
					}
					break;
				case CustomService.GetHybridUsers:
					if (OnHybridIdReceived != null)
					{
						OnHybridIdReceived(Use<Guilds.Parsing.IModelParser>().Parse<GetHybridUsersResponse>(data.Object));
					}
					break;
				default:
					// Any other service, including those handled only as deferred results, throws
					// here.
					throw new Exception(string.Format("No handler for '{0}'", data.ServiceId));
			}
		}
	}


	/// <summary>
	/// Player and guild maps are parsed separately, then each user with guild membership is linked
	/// to its guild object. A member whose guild id is missing from the response's guilds makes the
	/// dictionary lookup throw.
	/// </summary>
	public GuildInfoResponse ParseGuildInfoResponse(AJSValue serverResponse)
	{
		var guildInfoResponse = new GuildInfoResponse
		{
			UserInfos = ParsePlayerInfo(serverResponse),
			GuildInfos = ParseGuilds(serverResponse)
		};
		foreach (UserInfo info in guildInfoResponse.UserInfos.Values.Where(p => p.GuildMemberInfo != null))
		{
			info.GuildInfo = guildInfoResponse.GuildInfos[info.GuildMemberInfo.GuildId.Value];
		}
		return guildInfoResponse;
	}

	#region ServerResponsePreparation

	private Dictionary<string, UserInfo> ParsePlayerInfoResponse(AJSValue serverResponse)
	{
		// Player info replies go through the full guild parse, so they need users, guild_members
		// and guilds objects as well.
		var guildInfoResponse = ParseGuildInfoResponse(serverResponse);
		return guildInfoResponse.UserInfos;
	}

	private Dictionary<string, UserInfo> ParsePlayerInfo(AJSValue serverResponse)
	{
		var userInfos = new Dictionary<string, UserInfo>();
		AJSValue tempJS;
		AJSValue usersJS = serverResponse["users"];
		AJSValue guildMembersJs = serverResponse["guild_members"];
		List<string> usersIds = usersJS.GetPropertyNames();

		foreach (string userIdString in usersIds)
		{
			var userInfo = new UserInfo();
			userInfo.UserId = new UserId(userIdString);
			AJSValue currentUserJs = usersJS[userIdString];
			if (currentUserJs.HasProperty("name") && !string.IsNullOrEmpty(currentUserJs.GetProperty("name").AsString))
			{
				string encodedString = currentUserJs.GetProperty("name").AsString;
				// Names arrive as Base64-encoded UTF-8. Invalid Base64 makes
				// Convert.FromBase64String throw FormatException, while a missing or empty name
				// yields an empty string.
				byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedString);
				userInfo.UserName = SocialFriendNameValidator.RemoveSurrogateSymbols(Encoding.UTF8.GetString(encodedDataAsBytes));
			}
			else
			{
				userInfo.UserName = string.Empty;
			}
			if (currentUserJs.HasProperty("links"))
			{
				AJSValue linksJS = currentUserJs["links"];
				userInfo.Links = new Dictionary<string, string>();

				List<string> keys = linksJS.GetPropertyNames();
				foreach (string link in keys)
				{
					userInfo.Links.Add(link, linksJS[link].AsString);
				}

				var links = userInfo.Links;
				// The first key present, in the order FB, GC, GGS, DEV, picks the social id. Only
				// FB also sets a photo URL, so other users rely on the friend lookup below.
				if (links.ContainsKey(SocialNetwork.FB.ToString()))
				{
					userInfo.SocialLinkId = new SocialLinkId(links[SocialNetwork.FB.ToString()], SocialNetwork.FB);
					userInfo.SocialNetwork = userInfo.SocialLinkId.SocialNetwork;

					userInfo.PhotoUrl = string.Format("https://graph.facebook.com/{0}/picture?width=128&height=128", userInfo.SocialLinkId);

				}
				else if (links.ContainsKey(SocialNetwork.GC.ToString()))
				{
					// Every branch stores the id with the network of the key it was read from.
					userInfo.SocialLinkId = new SocialLinkId(links[SocialNetwork.GC.ToString()], SocialNetwork.GC);
					userInfo.SocialNetwork = userInfo.SocialLinkId.SocialNetwork;
				}
				else if (links.ContainsKey(SocialNetwork.GGS.ToString()))
				{
					userInfo.SocialLinkId = new SocialLinkId(links[SocialNetwork.GGS.ToString()], SocialNetwork.GGS);
					userInfo.SocialNetwork = userInfo.SocialLinkId.SocialNetwork;
				}
                else if (links.ContainsKey(SocialNetwork.DEV.ToString()))
                {
                    userInfo.SocialLinkId = new SocialLinkId(links[SocialNetwork.DEV.ToString()], SocialNetwork.DEV);
                    userInfo.SocialNetwork = userInfo.SocialLinkId.SocialNetwork;
                }
            }

			// если в соц граф нет фотографии, то она загружается из старых данных, с которыми сравнивается поле userId или socialUserId
			if (string.IsNullOrEmpty(userInfo.PhotoUrl))
			{
				// Friends with an empty social id or user id are left out of that side of the
				// match, and the first match wins.
				UserInfo oldUserInfo = Use<ISocialUser>().Friends.Values.FirstOrDefault(p => (!(p.SocialLinkId.IsEmpty) && p.SocialLinkId == userInfo.SocialLinkId) || (!(p.UserId.IsEmpty) && p.UserId == userInfo.UserId));
				if (oldUserInfo != null && !string.IsNullOrEmpty(oldUserInfo.PhotoUrl))
				{
					userInfo.PhotoUrl = oldUserInfo.PhotoUrl;
				}
			}

			userInfo.Level = currentUserJs.HasProperty("level")? currentUserJs["level"].AsInt : 0;
			userInfo.TokenCount = currentUserJs.HasProperty("tokens_count") ? currentUserJs["tokens_count"].AsInt : 0;
			// Dragons and experience are read as doubles and truncated to long; missing values
			// become 0.
			userInfo.DragonCount = currentUserJs.HasProperty("dragons") ? (long)currentUserJs["dragons"].AsNumber : 0L;
			userInfo.Experience = currentUserJs.HasProperty("exp") ? (long)currentUserJs["exp"].AsNumber : 0L;
			userInfo.BattlePoints = GetNumberOrDefault(currentUserJs, "battle_points");
			userInfo.TournamentId = GetNumberOrDefault(currentUserJs, "tournament_id");

			// Guild membership comes from guild_members under the same user id. The parsed member
			// gets that id stamped in, and users with no entry have both guild references set to
			// null.
			if (guildMembersJs.HasProperty(userIdString))
			{

				tempJS = guildMembersJs[userIdString];
				Use<Guilds.Parsing.IModelParser>().ParseProperty<UserInfo, GuildMemberInfo>(userInfo, p => p.GuildMemberInfo, tempJS);
				Use<Guilds.Parsing.IModelParser>().SetProperty(userInfo.GuildMemberInfo, p => p.UserId, new UserId(userIdString));
			}
			else
			{
				Use<Guilds.Parsing.IModelParser>().SetProperty<UserInfo, GuildMemberInfo>(userInfo, p => p.GuildMemberInfo, null);
				Use<Guilds.Parsing.IModelParser>().SetProperty<UserInfo, Guilds.Models.GuildInfo>(userInfo, p => p.GuildInfo, null);
			}
			userInfos.Add(userIdString, userInfo);
		}

		return userInfos;
	}

	public Dictionary<string, Guilds.Models.GuildInfo> ParseGuilds(AJSValue serverResponse)
	{
		var guildsJS = serverResponse["guilds"];
		var guilds = new Dictionary<string, Guilds.Models.GuildInfo>();

		foreach (var guildId in guildsJS.GetPropertyNames())
		{
			Guilds.Models.GuildInfo guildInfo;
			var p = Expression.Parameter(typeof(Guilds.Models.GuildInfo), "p");
			// Guild objects are taken from the cache and reparsed in place, so references handed
			// out with earlier responses see the new data. A new object is used even if the cache
			// does not take it.
			if (!_guildInfos.TryGetFromCache(guildId, out guildInfo))
			{
				guildInfo = new Guilds.Models.GuildInfo(Container);
				_guildInfos.TryAddToCache(guildId, guildInfo);
			}
			Use<Guilds.Parsing.IModelParser>().ParseModel(guildInfo, null, guildsJS[guildId], null, null);
			// Sets GuildId through an expression p => p.GuildId built from BaseGuild's getter.
			// This runs after the body is parsed, so the id ends up as the response key.
			Use<Guilds.Parsing.IModelParser>().SetProperty(guildInfo, Expression.Lambda<Func<Guilds.Models.GuildInfo, SId<Guilds.Models.Guild>>>(Expression.Property(p, typeof(BaseGuild).GetMethod("get_GuildId")), p), new Guilds.Models.SId<Guilds.Models.Guild>(guildId));
			guilds.Add(guildId, guildInfo);
		}
		return guilds;
	}

	/// <summary>
	/// Missing values and JSON null both map to 0; other numbers are truncated to long.
	/// </summary>
	private long GetNumberOrDefault(AJSValue obj, string property)
	{
		if (!obj.HasProperty(property))
		{
			return 0;
		}
		if (obj[property].IsNull)
		{
			return 0;
		}
		return (long)obj[property].AsNumber;
	}

	/// <summary>
	/// The result is round-tripped through a JSON string into plain objects; client_params is the
	/// literal string "{}".
	/// </summary>
	private Dictionary<string, object> ParseUnusedGiftsArgs(AJSValue serviceResult, bool error)
	{
		return new Dictionary<string, object>
		{
			{"result", Utils.JsonUtils.Deserialize(Scripts.Common.Helpers.JsHelper.JSON.ToString(serviceResult))},
			{"error", error},
			{"client_params", "{}"}, 
		};
	}

	private Dictionary<string, object> ParseUnusedArgs(AJSValue serviceResult, int operationId, CustomService serviceId)
	{
		// Uses the same conversion as the gift args, with error fixed to false and the service id
		// written as its message string.
		var inputParams = new Dictionary<string, object>
		{
			{"operation_id", operationId},
			{"result", Utils.JsonUtils.Deserialize(Scripts.Common.Helpers.JsHelper.JSON.ToString(serviceResult))},
			{"error", false},
			{"client_params", "{}"}, 
			{"service_id", MessageAttribute.GetMessageByEnum(serviceId)}
		};
		return inputParams;
	}

	public class GetHybridUsersResponse
	{
		public GetHybridUsersResponse()
		{
			DW = new Dictionary<SocialLinkId, UserId>();
			GC = new Dictionary<SocialLinkId, UserId>();
			GGS = new Dictionary<SocialLinkId, UserId>();
			FB = new Dictionary<SocialLinkId, UserId>();
		}
		public Dictionary<SocialLinkId, UserId> DW { get; set; }
		public Dictionary<SocialLinkId, UserId> GC { get; set; }
		public Dictionary<SocialLinkId, UserId> GGS { get; set; }
		public Dictionary<SocialLinkId, UserId> FB { get; set; }
	}
	public class GuildInfoResponse
	{
		public GuildInfoResponse()
		{
		}
		public Dictionary<string, UserInfo> UserInfos { get; set; }
		public Dictionary<string, Guilds.Models.GuildInfo> GuildInfos { get; set; }
	}
	#endregion
	#endregion IServiceExecutor implementation

	/// <summary>
	/// Disposes and forgets pending calls and forgets applied operation ids, so the same deferred
	/// results can be applied again. Retry counts, stored parameters, blocked services and the
	/// guild cache are kept.
	/// </summary>
	public void Reset()
	{
		_aServiceCalls.ForEach(c => c.Dispose());
		_aServiceCalls.Clear();
        _usedOperationIds.Clear();
	}
}
