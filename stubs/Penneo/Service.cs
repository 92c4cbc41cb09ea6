// Stand-in for the Penneo .NET SDK's connector and query, and for the Penneo service behind them,
// which cannot be reached from here. The service's records are kept in memory, one store per
// endpoint, so every connector to the same endpoint sees the same records while the process runs.
// No network, and no check of key or secret.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Penneo
{
    public class PenneoConnector
    {
        public PenneoConnector(string key, string secret, string endpoint)
        {
            Service = Service.At(endpoint);
        }

        internal Service Service { get; }

        /// <summary>
        /// The stand-in's own call, for tests and runs: what a signer or a person validating does
        /// at the service (type 3: opened or signed) and the service's reminders (type 5) are not
        /// simulated, so this adds such an entry to a signer's or validation's event log.
        /// </summary>
        public LogEntry RecordEvent(Entity record, int eventType, DateTime eventTime)
        {
            return Service.Log(record, eventType, eventTime);
        }
    }

    public class Query
    {
        readonly PenneoConnector con;

        public Query(PenneoConnector con)
        {
            this.con = con;
        }

        public T Find<T>(int id) where T : Entity
        {
            return con.Service.Find<T>(id);
        }

        /// <summary>
        /// The records of type T whose named properties equal the given values, in creation order;
        /// the stand-in does not sort by orderBy.
        /// </summary>
        public IEnumerable<T> FindBy<T>(Dictionary<string, object> criteria, Dictionary<string, string> orderBy)
            where T : Entity
        {
            return con.Service.All<T>()
                .Where(r => criteria.All(c => Equals(typeof(T).GetProperty(c.Key).GetValue(r), c.Value)))
                .ToList();
        }
    }

    /// <summary>
    /// The service at one endpoint: every record it holds, by id, as it was last persisted.
    /// </summary>
    internal class Service
    {
        static readonly Dictionary<string, Service> services = new Dictionary<string, Service>();

        readonly SortedDictionary<int, Entity> records = new SortedDictionary<int, Entity>();
        int lastId;

        Service(string endpoint)
        {
            Endpoint = endpoint.TrimEnd('/');
        }

        /// <summary>The address that the signing and validation pages' links start with.</summary>
        internal string Endpoint { get; }

        internal static Service At(string endpoint)
        {
            lock (services)
            {
                if (!services.TryGetValue(endpoint, out var service))
                {
                    services[endpoint] = service = new Service(endpoint);
                }

                return service;
            }
        }

        internal void Save(Entity record)
        {
            lock (records)
            {
                var parent = record.Parent;
                if (parent != null && (parent.Id == null || !records.ContainsKey(parent.Id.Value)))
                {
                    throw new InvalidOperationException(
                        $"The {parent.GetType().Name} of this {record.GetType().Name} was never persisted.");
                }

                if (record.Id == null)
                {
                    record.Id = ++lastId;
                    record.Created = DateTime.Now;
                }

                records[record.Id.Value] = record.Copy();
            }
        }

        internal T Find<T>(int? id) where T : Entity
        {
            lock (records)
            {
                if (id != null && records.TryGetValue(id.Value, out var record) && record is T)
                {
                    return (T)record.Copy();
                }
            }

            throw new KeyNotFoundException($"The service holds no {typeof(T).Name} with id {id}.");
        }

        internal List<T> All<T>() where T : Entity
        {
            lock (records)
            {
                return records.Values.OfType<T>().Select(r => (T)r.Copy()).ToList();
            }
        }

        internal List<T> ChildrenOf<T>(Entity parent) where T : Entity
        {
            return All<T>().Where(r => r.Parent.Id == parent.Id).ToList();
        }

        internal LogEntry Log(Entity owner, int eventType, DateTime eventTime)
        {
            var entry = new LogEntry {Parent = owner, EventType = eventType, EventTime = eventTime};
            Save(entry);
            return entry;
        }
    }
}
