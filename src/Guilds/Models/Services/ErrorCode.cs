/*
 * Result codes for guild service operations and the guild query checks, marked EnumToLowercase,
 * with explicit values from 0 to 40.
 */
using Guilds.Attributes;

namespace Guilds.Models.Services 
{
	[EnumToLowercase]
	public enum ErrorCode 
	{
		/// <summary>
		/// Ok is 0, so a default-initialized ErrorCode reads as Ok; NotExecuted is the separate
		/// value 1.
		/// </summary>
		Ok									= 0,
		NotExecuted							= 1,

		/// <summary>
		/// Codes 2 to 31 cover user, guild, message, request and executor checks, ending with
		/// Critical and Unknown.
		/// </summary>
		UserNotFound						= 2,
		UserHasGuild						= 3,
		MessageNotFound						= 4,
  		NotAllowed							= 5,
		NotEnoughResources					= 6,
		NoPlace								= 7,
		UserHasNoGuild						= 8,
		GuildFailedToLink					= 9,
		WrongLevel							= 10,
		WrongGuildType						= 11,
		WrongGuildId						= 12,
		WrongUserGuildId					= 13,
		AlreadyDone							= 14,
		SelfAction							= 15,
		GuildIsNotEmpty						= 16,
		GuildIsNotActive					= 17,
		BadServiceParams					= 18,
		InvalidResponseState				= 19,
		MessageExpired						= 20,
		RequestExpired						= 21,
		ItemDefinitionMissing				= 22,
		SelfRequest							= 23,
		AlreadyHelped						= 24,
		RequestCompleted					= 25,
		Exception							= 26,
		GuildCommandExecutionNotInGuild		= 27,
		ExecutorNotFound					= 28,
		ExecutorNotCorrect					= 29,
		Critical							= 30,
		Unknown								= 31,
		
		/// <summary>
		/// Codes 32 and up cover cooldowns, wait time, command ids, conflict count, storage and
		/// hash differences.
		/// </summary>
		RequestCooldown						= 32,
		ResourceCooldown					= 33,
		ResourceFull						= 34,
		CooldownAlreadyReleased				= 35,
		WaitTimeIsOver						= 36,		
		WrongCommandId						= 37,
		MaxConflictCount					= 38,
		StorageFull							= 39,		
		HashDiff							= 40
	}
}
