// Stand-in for Akavache's secure store: every entry kept in one JSON file, rewritten on each change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Akavache
{
    internal sealed class FileBlobCache : ISecureBlobCache
    {
        private readonly string _path;
        private readonly object _gate = new object();
        private readonly Dictionary<string, Entry> _entries;

        internal FileBlobCache(string path)
        {
            _path = path;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            _entries = File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(path)) ?? new Dictionary<string, Entry>()
                : new Dictionary<string, Entry>();
        }

        internal void Insert(string key, Type type, JToken value)
        {
            lock (_gate)
            {
                _entries[key] = new Entry { Type = type.FullName, Value = value };
                Save();
            }
        }

        internal bool TryGet(string key, out JToken value)
        {
            lock (_gate)
            {
                value = _entries.TryGetValue(key, out var entry) ? entry.Value : null;
                return entry != null;
            }
        }

        internal List<JToken> GetAll(Type type)
        {
            lock (_gate)
            {
                return _entries.Values.Where(e => e.Type == type.FullName).Select(e => e.Value).ToList();
            }
        }

        internal void Invalidate(IEnumerable<string> keys)
        {
            lock (_gate)
            {
                foreach (var key in keys)
                {
                    _entries.Remove(key);
                }

                Save();
            }
        }

        public IObservable<Unit> InvalidateAll()
        {
            try
            {
                lock (_gate)
                {
                    _entries.Clear();
                    Save();
                }

                return Observable.Return(Unit.Default);
            }
            catch (Exception e)
            {
                return Observable.Throw<Unit>(e);
            }
        }

        /// <summary>
        /// Writes a new file beside the old one and swaps it in, so a crash leaves one whole copy.
        /// </summary>
        private void Save()
        {
            var temporary = _path + ".new";
            // The values are written as plain JSON, unlike Akavache's Secure cache, which encrypts
            // what it stores.
            File.WriteAllText(temporary, JsonConvert.SerializeObject(_entries));
            if (File.Exists(_path))
            {
                File.Replace(temporary, _path, null);
            }
            else
            {
                File.Move(temporary, _path);
            }
        }

        private sealed class Entry
        {
            public string Type { get; set; }

            public JToken Value { get; set; }
        }
    }
}
