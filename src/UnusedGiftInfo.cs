/*
 * Stores a gift operation's sender id, gift type id and sender level in the ServiceInfo data store
 * and allows one use. Use runs the base operation, then disposes, releasing any AJSValue stored
 * under result through the supplied factory.
 */
using System;
using System.Collections.Generic;
using Guilds.Models;

public class UnusedGiftInfo : ServiceInfo
{
	private readonly IFactory _use;

	private bool _disposed;

	public UserId UserId
	{
		get
		{
			return new UserId(GetData<string>("user_id"));
		}
	}

	public string GiftId
	{
		get
		{
			return GetData<string>("type_id");
		}
	}

	public int SenderLevel
	{
		get
		{
			return GetData<int>("sender_level");
		}
	}

	public UnusedGiftInfo(CustomService serviceId, int operationId, string giftId, UserId userId, int senderLevel, IFactory use, Dictionary<string, object> args)
		: base(serviceId, operationId, args)
	{
		_use = use;
		SetData("user_id", userId.HybridId);
		SetData("type_id", giftId);
		SetData("sender_level", senderLevel);
	}

	public override void Use()
	{
		if (_disposed)
		{
			throw new ObjectDisposedException("Service Info");
		}
		base.Use();
		Dispose();
	}

	public void Dispose()
	{
		if (_disposed)
		{
			throw new ObjectDisposedException("Service Info");
		}
		// Marked disposed before the release, so a second Use or Dispose throws even if releasing
		// failed.
		_disposed = true;
		AJSValue data = GetData<AJSValue>("result");
		if (data != null)
		{
			_use.ReleaseObject(data);
		}
	}
}
