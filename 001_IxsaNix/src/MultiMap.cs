/*
 * Maps each key to a list of values so that one key can hold several, backed by a
 * SortedDictionary; keys enumerate in sorted order, and each key's values in insertion order.
 */
using System.Collections;
using System.Collections.Generic;

namespace IxsaNix
{
	/// <summary>
	/// キー重複を可能とするキーバリュー
	/// </summary>
	/// <typeparam name="Key"></typeparam>
	/// <typeparam name="Value"></typeparam>
	public sealed class MultiMap<Key,Value>
	{
		private SortedDictionary<Key, List<Value>> d = new SortedDictionary<Key, List<Value>>();
		public MultiMap() { }
		/// <summary>
		/// Returns the stored list itself, so changes made through it change the map; a missing key
		/// yields null rather than throwing.
		/// </summary>
		public List<Value> this[Key k] { get
		{
			if (!d.ContainsKey(k)) return null;
			return d[k];
		} }

		/// <summary>
		/// キーを追加する(既存のものがあり、追加する場合はバリューのリストへ追加するだけ)
		/// </summary>
		/// <param name="k"></param>
		/// <param name="v"></param>
		public void Add(Key k, Value v) {
			// A repeated key appends to its existing list: adding (1,a) and then (1,b) leaves key
			// 1 with [a, b].
			if (d.ContainsKey(k))
			{
				d[k].Add(v);
				return;
			}
			var lst = new List<Value>();
			lst.Add(v);
			d.Add(k, lst);
		}
		public bool Remove(Key k)
		{
			if (!d.ContainsKey(k)) return false;
			// Removes the key together with all of its values.
			return d.Remove(k);
		}
		public bool ContainsKey(Key k) { return d.ContainsKey(k); }

		public IEnumerator<KeyValuePair<Key, List<Value>>> GetEnumerator()
		{
			foreach (var v in d) { yield return v; }
		}

		/// <summary>
		/// 値をすべて得る
		/// </summary>
		/// <returns></returns>
		public IEnumerator<Value> GetValueEnumerator()
		{
			// Yields every value across all keys, in key order.
			foreach( var vlist in d.Values)
			{
				foreach(var v in vlist)
				{
					yield return v;
				}
			}
		}

		/// <summary>
		/// すべてのキー
		/// </summary>
		public SortedDictionary<Key, List<Value>>.KeyCollection Keys { get { return d.Keys; } }
		/// <summary>
		/// すべてのバリュー
		/// </summary>
		public SortedDictionary<Key,List<Value>>.ValueCollection Values { get { return d.Values; }}
		/// <summary>
		/// すべてのエントリの削除
		/// </summary>
		public void Clear() { d.Clear(); }
		/// <summary>
		/// エントリの数
		/// </summary>
		public int Count { get { return d.Count; } }
		/// <summary>
		/// キー1つにたいするリストの数
		/// </summary>
		/// <param name="k"></param>
		/// <returns>1以上の値、エントリがない場合は-1が返る</returns>
		public int CountValue(Key k)
		{
			// Count counts keys, not values; this gives the list length for one key, or -1 when
			// the key is absent.
			if( d.ContainsKey(k) ) {
				var lst = d[k];
				if (lst != null) return lst.Count;
			}
			return -1;
		}
		/// <summary>
		/// 1つのキーにたいする値をすべて取り出す
		/// </summary>
		/// <param name="k"></param>
		/// <returns>配列、エントリがない場合はnull</returns>
		public Value[] GetValues(Key k)
		{
			if (d.ContainsKey(k))
			{
				var lst = d[k];
				// Returns a new array, so later changes to the map do not affect it.
				if (lst != null) return lst.ToArray();
			}
			return null;
		}
	}
}
