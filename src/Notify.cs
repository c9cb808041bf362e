/*
 * An event bus for the whole process: observers register a callback under an event name with a uid
 * and a priority, Broadcast calls that event's observers in priority order with the payload, and
 * RemoveObserver drops a uid from one event or from all of them. The observer table is shared
 * through Instance and guarded by a lock.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void NotifyDelegate(NotifyData data);

public class Notify
{
	private class NotifyTarget
	{
		public int uid { get; set; }
		public NotifyDelegate callback { get; set; }
		public int priority { get; set; }
	}	

	/// <summary>
	/// Lower numbers run first in Broadcast.
	/// </summary>
	public static readonly int PRIORITY_Highest = -10;
	public static readonly int PRIORITY_Higher = -5;
	public static readonly int PRIORITY_High = -1;
	public static readonly int PRIORITY_Normal = 0;
	public static readonly int PRIORITY_Low = 1;
	public static readonly int PRIORITY_Lower = 5;
	public static readonly int PRIORITY_Lowest = 10;

	private static Notify notify = new Notify();
	private Dictionary<string,List<NotifyTarget>> observerDic = new Dictionary<string,List<NotifyTarget>>();

	public static Notify Instance {
		get {
			return notify;
		}
	}

	/// 增加观察者
	public void AddObserver(int uid,string eventName,NotifyDelegate callback,int priority=0)
	{
		lock (observerDic) {
			if (!observerDic.ContainsKey(eventName)) {
				observerDic.Add(eventName,new List<NotifyTarget>());
			}
			List<NotifyTarget> noticeList = observerDic[eventName];
			// A repeated uid for the same event is ignored, and the first callback stays.
			foreach (var item in noticeList)
			{
				if (item.uid == uid)
				{
					return;
				}
			}
			noticeList.Add(
				new NotifyTarget{
					uid = uid,
					callback = callback,
					priority = priority
				}
			);
		}
	}

	/// 移除一个观察者
	public void RemoveObserver(int uid,string eventName = null)
	{
		lock (observerDic) {
			if (eventName == null) {
				foreach (var item in observerDic.Values)
				{
					RemoveObserverInEventList(uid,item);
				}
			} else {
				if (observerDic.ContainsKey(eventName)) {
					RemoveObserverInEventList(uid,observerDic[eventName]);
				}
			}
		}
	}

	public void RemoveAllObserver()
	{
		observerDic.Clear();
	}

	/// 广播事件
	public void Broadcast(string eventName,NotifyData data = null)
	{
		lock (observerDic) {
			if (observerDic.ContainsKey(eventName)) {
				List<NotifyTarget> noticeList = observerDic[eventName];

				// 根据优先级排序
				noticeList.Sort((NotifyTarget tag1,NotifyTarget tag2)=>{
					if (tag1.priority>tag2.priority) 
					{
						return 1;
					}
					else if (tag1.priority==tag2.priority) 
					{
						return 0;
					}
					else 
					{
						return -1;
					}
				});

				// Callbacks run inside the lock, and adding or removing observers of this event
				// from one of them changes the list being enumerated, which List rejects. Equal
				// priorities have no set order, because List.Sort is unstable.
				foreach (var notice in noticeList)
				{
					if (notice.callback != null)
					{
						notice.callback(data);
					}
				}	
			}
		}
	}

	private void RemoveObserverInEventList(int uid,List<NotifyTarget> list)
	{
		lock (list) {
			foreach (var item in list)
			{
				if (item.uid == uid)
				{
					list.Remove(item);
					// Only the first match is removed, and the break stops the loop from
					// enumerating a list that has changed.
					break;
				}
			}	
		}
	}

}
