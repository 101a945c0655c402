/*
 * Maps game objects to predicate functions and makes each object's active state follow its
 * predicate, for all entries on Update or one entry on Check. Both paths run the predicate through
 * check, which calls NGUITools.SetActive only when the result differs from activeSelf. Entries are
 * added one per object and removed only all at once by Clear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 有効かどうかをチェックしたいゲームオブジェクトのマップ
/// </summary>
public class CheckActivityMap
{
	private readonly Dictionary<GameObject, Func<bool>> map;

	public CheckActivityMap()
	{
		map = new Dictionary<GameObject, Func<bool>>();
	}

	/// <summary>
	/// アクティブかどうかをチェックする対象を追加
	/// </summary>
	/// <param name="_go">ゲームオブジェクト</param>
	/// <param name="_activityChecker">アクティブかどうかチェックする関数</param>
	/// <exception cref="NullReferenceException">ゲームオブジェクトがnull</exception>
	/// <exception cref="ArgumentException">ゲームオブジェクトは既に追加済み</exception>
	public void Add(GameObject _go, Func<bool> _activityChecker)
	{
		if (_go == null)
		{
			throw new NullReferenceException();
		}
		
		// A second registration of the same object throws instead of replacing its predicate.
		if (map.ContainsKey(_go))
		{
			throw new ArgumentException(_go + " is already added");
		}

		map.Add(_go, _activityChecker);
	}

	/// <summary>
	/// マップをクリア
	/// </summary>
	public void Clear()
	{
		map.Clear();
	}

	/// <summary>
	/// マップに登録されたゲームオブジェクトのアクティブを、その時の戻り値で切り替える
	/// </summary>
	public void Update()
	{
		// A predicate that calls Add or Clear here would modify the dictionary during enumeration.
		foreach (var pair in map)
		{
			check(pair.Key, pair.Value);
		}
	}

	/// <summary>
	/// 指定したゲームオブジェクトをチェックする
	/// </summary>
	/// <param name="_go">ゲームオブジェクト</param>
	/// <returns>有効かどうか</returns>
	/// <exception cref="ArgumentOutOfRangeException">未登録のゲームオブジェクト</exception> 
	public bool Check(GameObject _go)
	{
		Func<bool> checker;
		// An unregistered object throws ArgumentOutOfRangeException rather than returning a
		// default.
		if (!map.TryGetValue(_go, out checker))
		{
			throw new ArgumentOutOfRangeException();
		}

		return check(_go, checker);
	}

	private bool check(GameObject _go, Func<bool> _checker)
	{
		var active = _checker();
		if (_go.activeSelf != active)
		{
			NGUITools.SetActive(_go, active);
		}

		return active;
	}
}
