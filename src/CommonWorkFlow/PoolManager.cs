/*
 * Keeps one pool of prefab copies per string type ID. CreateNewTypePool registers a pool once and
 * preloads a number of instances into its queue. DequeueInProducts hands out a queued node, or
 * makes a new one when the queue is empty, and records it as in the world. EnQueueProductToPool
 * puts a node back under the pool's transform at the pool position and queues it again. Awake
 * creates the dictionaries and sets the static _ins, so it must run before any other call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace CommonWorkFlow
{
	public class PoolManager : MonoBehaviour
	{
		public Dictionary<string, DispatchQueue<DataNode>> MDipachDir
		{
			get
			{
				return this._mDipachDir;
			}
		}

		private void Awake()
		{
			PoolManager._ins = this;
			this._worldTranParent = base.transform;
			this._mEmplyNode = default(DataNode);
			this._mNodePrefabs = new Dictionary<string, GameObject>();
			this._mDipachDir = new Dictionary<string, DispatchQueue<DataNode>>();
		}

		public void CreateNewTypePool(string typeID, GameObject _obj, int PreLoadNum, Vector3 _vecPos)
		{
			DispatchQueue<DataNode> dispatchQueue = new DispatchQueue<DataNode>();
			dispatchQueue._currentEntitysInWorld = new List<DataNode>();
			dispatchQueue._tempOverallEntitys = new Queue<DataNode>();
			dispatchQueue._tempRemoveAble = new List<DataNode>();
			dispatchQueue._vecPos = _vecPos;
			// A duplicate typeID keeps the existing pool and prefab, discards the new queue and
			// only logs an error.
			if (!this._mDipachDir.ContainsKey(typeID))
			{
				this._mDipachDir.Add(typeID, dispatchQueue);
				this._mNodePrefabs.Add(typeID, _obj);
				this.PerLoadInCreate(typeID, PreLoadNum);
				return;
			}
			Debug.LogError("----------------- 类型池中存在 相同的keyname " + typeID + " -------------------");
		}

		private void PerLoadInCreate(string type, int PreLoadNum)
		{
			// A PreLoadNum of zero or less preloads nothing, and the first Dequeue then
			// instantiates a new node.
			for (int i = 0; i < PreLoadNum; i++)
			{
				this._mDipachDir[type]._tempOverallEntitys.Enqueue(this.InstanceDataNodeInType(type));
			}
		}

		private DataNode InstanceDataNodeInType(string type)
		{
			// SetParent keeps the local pose, so a new node sits where a returned one does: at
			// _vecPos relative to the pool's object.
			Transform transform = UnityEngine.Object.Instantiate<GameObject>(this._mNodePrefabs[type]).transform;
			transform.localScale = Vector3.one;
			transform.localPosition = this._mDipachDir[type]._vecPos;
			transform.SetParent(this._worldTranParent, false);
			return new DataNode
			{
				_objTran = transform
			};
		}

		public void EnQueueProductToPool(string type, DataNode _node)
		{
			if (this._mDipachDir.ContainsKey(type))
			{
				// The node is reparented only when needed. Scale and local position are reset
				// right after, so it ends in the same local pose as a newly made node.
				if (_node._objTran.parent != this._worldTranParent)
				{
					_node._objTran.SetParent(this._worldTranParent);
				}
				_node._objTran.localScale = Vector3.one;
				_node._objTran.localPosition = this._mDipachDir[type]._vecPos;
				this._mDipachDir[type]._tempOverallEntitys.Enqueue(_node);
				// Returned nodes are also listed in _tempRemoveAble until the next LateUpdate, so
				// a Dequeue in the same frame can take them off that list.
				this._mDipachDir[type]._tempRemoveAble.Add(_node);
				this._mDipachDir[type]._currentEntitysInWorld.Remove(_node);
			}
		}

		public DataNode DequeueInProducts(string type)
		{
			// For an unregistered type, the caller gets the default DataNode held in _mEmplyNode
			// and nothing is recorded.
			DataNode result = this._mEmplyNode;
			if (this._mDipachDir.ContainsKey(type))
			{
				if (this._mDipachDir[type]._tempOverallEntitys.Count > 0)
				{
					result = this._mDipachDir[type]._tempOverallEntitys.Dequeue();
				}
				else
				{
					result = this.InstanceDataNodeInType(type);
				}
				this._mDipachDir[type]._currentEntitysInWorld.Add(result);
				// A node returned and handed out again in the same frame is no longer removed in LateUpdate.
				this._mDipachDir[type]._tempRemoveAble.Remove(result);
			}
			return result;
		}

		protected void LateUpdate()
		{
			this.CleanQueue();
		}

		/// <summary>
		/// For each pool, removes every node listed in _tempRemoveAble from the in-world list and
		/// then empties the list. The list therefore only spans nodes returned since the previous
		/// LateUpdate.
		/// </summary>
		private void CleanQueue()
		{
			using (Dictionary<string, DispatchQueue<DataNode>>.Enumerator enumerator = this._mDipachDir.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<string, DispatchQueue<DataNode>> keyValuePair = enumerator.Current;
					for (int i = 0; i < keyValuePair.Value._tempRemoveAble.Count; i++)
					{
						keyValuePair.Value._currentEntitysInWorld.Remove(keyValuePair.Value._tempRemoveAble[i]);
					}
					if (keyValuePair.Value._tempRemoveAble.Count > 0)
					{
						keyValuePair.Value._tempRemoveAble.Clear();
					}
				}
			}
		}

		/// <summary>
		/// Set in Awake. If more than one PoolManager wakes, the last one overwrites it.
		/// </summary>
		public static PoolManager _ins;

		private Dictionary<string, DispatchQueue<DataNode>> _mDipachDir;

		private Dictionary<string, GameObject> _mNodePrefabs;

		private DataNode _mEmplyNode;

		private Transform _worldTranParent;
	}
}
