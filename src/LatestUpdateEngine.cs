/*
 * Runs registered updaters in priority order from a shared static registry. Updaters sit in
 * buckets, one per PRIORITY, kept sorted from the lowest enum value upward. AddUpdater inserts
 * into the right bucket, and RemoveUpdater takes an updater out of every bucket. Update calls each
 * live updater once, drops any that report dead, and removes buckets that end up empty.
 * DelegateUpdater wraps two delegates as an updater.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// LateUpdate実行エンジンクラス.
/// </summary>
public static class LatestUpdateEngine
{
	public interface iUpdater
	{
		bool IsDead();
		void Update();
	}

	/// <summary>
	/// 呼び出しタイミング
	/// </summary>
	public enum PRIORITY
	{
		SKY,		// 空
		Test1,
		Test2,
		Test3,
		Test4,
	}

	/// <summary>
	/// Sorted ascending by PRIORITY with at most one bucket per priority. After Update or
	/// RemoveUpdater, no empty bucket remains.
	/// </summary>
	private static LinkedList<KeyValuePair<PRIORITY, LinkedList<iUpdater>>> s_updater_list = new LinkedList<KeyValuePair<PRIORITY, LinkedList<iUpdater>>>();
	public static int updater_count
	{
		get
		{
			int count = 0;
			foreach( var pair in s_updater_list )
			{
				count += pair.Value.Count;
			}
			return count;
		}
	}

	/// <summary>
	/// アップデータ列挙
	/// </summary>
	/// <returns>The updater.</returns>
	public static IEnumerable< System.Collections.Generic.KeyValuePair<PRIORITY, iUpdater> > EnumerateUpdater()
	{
		// Yields lazily from the live lists, so adding or removing updaters during the enumeration
		// makes the LinkedList enumerator throw.
		foreach( var key_value in s_updater_list )
		{
			foreach( var updater in key_value.Value )
			{
				yield return new System.Collections.Generic.KeyValuePair<PRIORITY, iUpdater>( key_value.Key, updater );
			}
		}
	}
	

	/// <summary>
	/// 更新
	/// </summary>
	public static void Update()
	{
		for ( var node = s_updater_list.First; node != null; )
		{
			// The next node is taken before this one is handled, so removing the current node does
			// not break the walk.
			var node2 = node;
			node = node.Next;

			var updater_list = node2.Value.Value;

			for ( var node3 = updater_list.First; node3 != null; )
			{
				var node4 = node3;
				node3 = node3.Next;

				var updater = node4.Value;

				if ( !updater.IsDead() )
				{
					updater.Update();
				}
				else
				{
					updater_list.Remove( node4 );
				}
				
			}

			// The List check skips a bucket that was already unlinked during the updater calls,
			// since a removed node's List is null.
			if ( updater_list.Count <= 0 && node2.List != null )
			{
				// アップデータがもうないのでノード自体を消しちゃうぜ
				s_updater_list.Remove( node2 );
			}
		}
	}

	private static LinkedList<iUpdater> NewList( iUpdater updater )
	{
		var list = new LinkedList<iUpdater>();
		list.AddLast( updater );
		return list;
	}

	private static KeyValuePair<PRIORITY, LinkedList<iUpdater>> NewKeyValuePair( PRIORITY priority, iUpdater updater )
	{
		return new KeyValuePair<PRIORITY, LinkedList<iUpdater>>( priority, NewList( updater ) );
	}

	/// <summary>
	/// アップデーター追加
	/// </summary>
	/// <param name="priority">プライオリティ</param>
	/// <param name="updater">更新クラス</param>
	public static void AddUpdater( PRIORITY priority, iUpdater updater )
	{
		Debug.AssertMsg( updater != null, "updater is null" );

		// For example, with buckets SKY and Test3, adding at Test1 inserts a new bucket between
		// them, and adding at Test4 falls through to the end.
		for ( var node = s_updater_list.First; node != null; node = node.Next )
		{
			if ( node.Value.Key == priority )
			{
				node.Value.Value.AddLast( updater );
				return;
			}

			if ( node.Value.Key > priority )
			{
				s_updater_list.AddBefore( node, NewKeyValuePair( priority, updater ) );
				return;
			}
		}

		s_updater_list.AddLast( NewKeyValuePair( priority, updater ) );
	}

	/// <summary>
	/// アップデーター解除
	/// </summary>
	/// <param name="updater">アップデータ</param>
	public static void RemoveUpdater( iUpdater updater )
	{
		Debug.AssertMsg( updater != null, "updater is null" );

		for ( var node = s_updater_list.First; node != null; )
		{
			var node2 = node;
			node = node.Next;

			var updater_list = node2.Value.Value;

			for ( var node3 = updater_list.First; node3 != null; )
			{
				var node4 = node3;
				node3 = node3.Next;

				// Every match is removed. An updater added twice is called twice per Update until
				// it is taken out here.
				if ( node4.Value.Equals( updater ) )
				{
					updater_list.Remove( node4 );
				}
				
			}
			

			if ( updater_list.Count <= 0 )
			{
				// アップデータがもうないのでノード自体を消しちゃうぜ
				s_updater_list.Remove( node2 );
			}
		}
	}

	public class DelegateUpdater : iUpdater
	{
		public delegate void UpdateDelegate( DelegateUpdater updater);
		public delegate bool IsDeadDelegate( DelegateUpdater updater);

		public UpdateDelegate	m_update;
		public IsDeadDelegate	m_is_dead;

		public bool IsDead()
		{
			// Without an is-dead delegate the updater never dies and stays until RemoveUpdater.
			return m_is_dead != null ? m_is_dead( this ) : false;
		}

		public void Update()
		{
			if ( m_update != null )
			{
				m_update(this);
			}
		}
	}

}
