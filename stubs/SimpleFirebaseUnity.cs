// Stand-in for the Firebase realtime-database client (SimpleFirebaseUnity) and for the database
// behind it: one JSON tree per host, in memory, or in the file that BASKET_FIREBASE names. Requests
// run strictly in order, one a frame, so a reply never arrives inside the method that asked for it.
// Queries order a node's children by one child's value as the database does: children without it
// first, then numbers by value, then strings compared ordinally. An update merges the given
// children into the node and is reported through the Set events; a key the database forbids fails
// it. With the internet unreachable, every request fails.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace SimpleFirebaseUnity
{
	public class FirebaseError
	{
		public HttpStatusCode Status { get; private set; }
		public string Message { get; private set; }
		public FirebaseError(HttpStatusCode status, string message) { Status = status; Message = message; }
	}

	public class DataSnapshot
	{
		private readonly JsonNode node;
		internal DataSnapshot(JsonNode node) { this.node = node; }

		public string RawJson { get { return node == null ? "null" : node.ToJsonString(); } }

		/// <summary>For Dictionary&lt;string, object&gt;: nested objects become dictionaries, leaves strings.</summary>
		public T Value<T>()
		{
			return node is JsonObject ? (T)Convert(node) : default(T);
		}

		private static object Convert(JsonNode n)
		{
			if (n is JsonObject o)
				return o.ToDictionary(p => p.Key, p => Convert(p.Value));
			return n is JsonValue v && v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : n?.ToJsonString();
		}
	}

	public class FirebaseParam
	{
		internal string orderBy, startAt, endAt, equalTo;
		internal int limitToFirst = -1;

		public static FirebaseParam Empty { get { return new FirebaseParam(); } }
		public FirebaseParam OrderByChild(string child) { orderBy = child; return this; }
		public FirebaseParam StartAt(string value) { startAt = value; return this; }
		public FirebaseParam EndAt(string value) { endAt = value; return this; }
		public FirebaseParam EqualTo(string value) { equalTo = value; return this; }
		public FirebaseParam LimitToFirst(int limit) { limitToFirst = limit; return this; }
		public FirebaseParam PrintSilent() { return this; }
	}

	public class Firebase
	{
		private static readonly JsonObject memory = new JsonObject();
		private readonly string host;
		private readonly string[] path;

		public event Action<Firebase, DataSnapshot> OnGetSuccess;
		public event Action<Firebase, FirebaseError> OnGetFailed;
		public event Action<Firebase, DataSnapshot> OnSetSuccess;
		public event Action<Firebase, FirebaseError> OnSetFailed;

		private Firebase(string host, string[] path) { this.host = host; this.path = path; }

		public static Firebase CreateNew(string host, string credential) { return new Firebase(host, new string[0]); }

		public string FullKey { get { return string.Join("/", path); } }

		/// <summary>With inheritCallbacks the child raises the handlers its parent has now.</summary>
		public Firebase Child(string key, bool inheritCallbacks)
		{
			Firebase child = new Firebase(host, path.Append(key).ToArray());
			if (inheritCallbacks)
			{
				child.OnGetSuccess = OnGetSuccess;
				child.OnGetFailed = OnGetFailed;
				child.OnSetSuccess = OnSetSuccess;
				child.OnSetFailed = OnSetFailed;
			}
			return child;
		}

		public void GetValue(FirebaseParam query)
		{
			FirebaseQueue.Enqueue(() => Get(query));
		}

		internal void Get(FirebaseParam q)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				OnGetFailed?.Invoke(this, new FirebaseError((HttpStatusCode)0, "No internet connection"));
				return;
			}
			if (q.orderBy == null && (q.startAt != null || q.endAt != null || q.equalTo != null || q.limitToFirst >= 0))
			{
				OnGetFailed?.Invoke(this, new FirebaseError(HttpStatusCode.BadRequest, "orderBy must be defined when other query parameters are defined"));
				return;
			}
			JsonNode node = Node(Store()[host] as JsonObject, false);
			if (q.orderBy != null)
			{
				IEnumerable<KeyValuePair<string, JsonNode>> children = node is JsonObject o ? o.ToList() : new List<KeyValuePair<string, JsonNode>>();
				Func<KeyValuePair<string, JsonNode>, JsonValue> child = p => p.Value is JsonObject ? p.Value[q.orderBy] as JsonValue : null;
				Func<KeyValuePair<string, JsonNode>, string> value = p => child(p)?.ToString();
				children = children.Where(p => (q.startAt == null || string.CompareOrdinal(value(p), q.startAt) >= 0)
					&& (q.endAt == null || (value(p) != null && string.CompareOrdinal(value(p), q.endAt) <= 0))
					&& (q.equalTo == null || value(p) == q.equalTo))
					.OrderBy(p => NumberOrder(child(p))).ThenBy(p => value(p), StringComparer.Ordinal).ThenBy(p => p.Key, StringComparer.Ordinal);
				if (q.limitToFirst >= 0)
					children = children.Take(q.limitToFirst);
				node = new JsonObject(children.Select(p => new KeyValuePair<string, JsonNode>(p.Key, p.Value.DeepClone())));
			}
			OnGetSuccess?.Invoke(this, new DataSnapshot(node?.DeepClone()));
		}

		/// <summary>Where a child's value sorts: missing first, a number by its value, anything else after the numbers.</summary>
		private static double NumberOrder(JsonValue value)
		{
			if (value == null)
				return double.NegativeInfinity;
			return value.GetValueKind() == JsonValueKind.Number ? double.Parse(value.ToJsonString(), CultureInfo.InvariantCulture) : double.PositiveInfinity;
		}

		internal void Update(Dictionary<string, object> values)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				OnSetFailed?.Invoke(this, new FirebaseError((HttpStatusCode)0, "No internet connection"));
				return;
			}
			if (values.Keys.Any(k => k.IndexOfAny(".$#[]/".ToCharArray()) >= 0))
			{
				OnSetFailed?.Invoke(this, new FirebaseError(HttpStatusCode.BadRequest, "Invalid key: keys must not contain . $ # [ ] or /"));
				return;
			}
			JsonObject store = Store();
			if (store[host] == null)
				store[host] = new JsonObject();
			JsonObject node = (JsonObject)Node((JsonObject)store[host], true);
			foreach (KeyValuePair<string, object> pair in values)
				node[pair.Key] = JsonSerializer.SerializeToNode(pair.Value);
			if (!string.IsNullOrEmpty(File()))
				System.IO.File.WriteAllText(File(), store.ToJsonString());
			OnSetSuccess?.Invoke(this, new DataSnapshot(node.DeepClone()));
		}

		private JsonNode Node(JsonObject root, bool create)
		{
			JsonNode node = root;
			foreach (string key in path)
			{
				if (!(node is JsonObject o))
					return null;
				if (o[key] == null && create)
					o[key] = new JsonObject();
				node = o[key];
			}
			return node;
		}

		private static string File() { return Environment.GetEnvironmentVariable("BASKET_FIREBASE"); }

		/// <summary>Every host's tree, by host.</summary>
		private static JsonObject Store()
		{
			string file = File();
			if (string.IsNullOrEmpty(file))
				return memory;
			return System.IO.File.Exists(file) ? (JsonObject)JsonNode.Parse(System.IO.File.ReadAllText(file)) : new JsonObject();
		}
	}

	public class FirebaseQueue
	{
		private static readonly List<(int frame, Action run)> pending = new List<(int, Action)>();
		private static Runner runner;

		public FirebaseQueue(bool autoStart) { }

		public void AddQueueGet(Firebase firebase, FirebaseParam param) { Enqueue(() => firebase.Get(param)); }

		public void AddQueueUpdate(Firebase firebase, Dictionary<string, object> values, FirebaseParam param) { Enqueue(() => firebase.Update(values)); }

		internal static void Enqueue(Action run)
		{
			if (runner == null)
			{
				pending.Clear();
				runner = new GameObject("FirebaseQueue").AddComponent<Runner>();
			}
			pending.Add((Time.frameCount, run));
		}

		/// <summary>Sends one request a frame, the oldest first; it goes with its scene.</summary>
		private class Runner : MonoBehaviour
		{
			private void Update()
			{
				if (pending.Count > 0 && pending[0].frame < Time.frameCount)
				{
					Action run = pending[0].run;
					pending.RemoveAt(0);
					run();
				}
			}
		}
	}
}
