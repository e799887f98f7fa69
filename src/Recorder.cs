/*
 * Keeps a process-wide, ordered log of Record entries, each holding a layer, a property name and a
 * cloned character element. Add stamps each accepted entry with a rising sequence number unless
 * Ignore is set, and Clear empties the log and restarts numbering. The two queries return entries
 * in sequence order: either all of them, or only the X and Y changes of one layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellebex.Maze
{
    public static class Recorder
    {
        private static int _SEQ;
        private static List<Record> _Records;

        static Recorder()
        {
            Clear();
        }

        public static void Clear()
        {
            if (_Records == null)
            {
                _Records = new List<Record>();
            }
            _Records.Clear();
            _SEQ = 0;
        }

        public static void Add(Record record)
        {
            if (Ignore == false)
            {
                // Add writes SEQ onto the caller's object; after Clear the first accepted record
                // gets 1 and the next gets 2. Records dropped while Ignore is true do not advance
                // the counter.
                record.SEQ = ++_SEQ;
                _Records.Add(record);
            }
        }

        public static bool Ignore { get; set; }


        public static IEnumerable<Record> ItemsByRecord()
        {
            var query = _Records.OrderBy(r => r.SEQ);

            foreach (var q in query)
            {
                yield return q;
            }
        }

        public static IEnumerable<Record> ItemsByFootPrint(int layer)
        {
            // PropertyName is compared exactly, so "x" or "X " is not treated as a footprint.
            var query = _Records.Where(r => r.Layer == layer && (r.PropertyName == "X" || r.PropertyName == "Y")).OrderBy(r => r.SEQ);

            foreach (var q in query)
            {
                yield return q;
            }
        }

    }

    public class Record
    {
        public Record()
        {
            _SEQ = 0;
            _Layer = 0;
            _PropertyName = System.String.Empty;
            _Memo = System.String.Empty;
        }

        public Record(int layer, CharacterElement item, string propertyName) : this()
        {
            _Layer = layer;
            _Character = item.Clone();
            _PropertyName = (string)propertyName.Clone();
        }


        private int _SEQ;
        public int SEQ { get { return _SEQ; } set { _SEQ = value; } }

        private int _Layer;
        public int Layer { get { return _Layer; } set { _Layer = value; } }

        private CharacterElement _Character;
        public CharacterElement Character { get { return _Character; } set { _Character = value; } }

        private string _PropertyName;
        public string PropertyName { get { return _PropertyName; } set { _PropertyName = value; } }

        private string _Memo;
        public string Memo { get { return _Memo; } set { _Memo = value; } }
    }
}
