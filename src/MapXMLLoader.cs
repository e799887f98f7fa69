/*
 * Reads a maze map from an XML file into three lazily produced sequences: grid cells, named start
 * positions and named finish positions, each filled into the small data classes defined here. Each
 * of the three iterator methods checks that FileName exists, loads the whole document afresh and
 * walks one element kind. The file is therefore read again every time a sequence is enumerated,
 * and nothing is cached between them. The only shared state is FileName, which is read when
 * enumeration starts, not when a method is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Xml.Schema;

namespace Vellebex.Maze
{
    public class MapXMLLoader
    {
        public MapXMLLoader()
        {
            _FileName = null;
        }

        public MapXMLLoader(string fileName)
            : this()
        {
            _FileName = fileName;
        }

        private string _FileName;
        public string FileName { get { return _FileName; } set { _FileName = value; } }


        public IEnumerable<MapElement> ItemsByMapElement()
        {
            // Because this is an iterator, the check runs on the first MoveNext, not at the call;
            // a missing file or a null name gives an empty sequence rather than an error.
            if (File.Exists(_FileName) == false)
            {
                yield break;
            }

            var schemaSet = new XmlSchemaSet();

            // Adding the schema reads MapSchema.xsd by a path relative to the working directory,
            // so enumeration throws if that file cannot be found or parsed.
            schemaSet.Add("", "MapSchema.xsd");

            var document = XDocument.Load(this.FileName);

            IEnumerable<XElement> query = document.Descendants("Cell");
            // Sorting by X and then by Y yields every cell with the smallest X first, ordered by
            // Y; cells given as (0,1), (0,0), (1,0) come out as (0,0), (0,1), (1,0). A Cell
            // without X or Y fails here, since casting a missing element to int throws.
            query = query.OrderBy(cell => (int)cell.Element("X")).ThenBy(cell => (int)cell.Element("Y"));

            foreach (XElement element in query)
            {
                MapElement mapElement = new MapElement();

                mapElement.X = (int)element.Element("X");
                mapElement.Y = (int)element.Element("Y");

                // X, Y and Enabled are required: a missing element, or text that is not a valid
                // number or boolean, throws and ends the enumeration at that cell, after earlier
                // cells have already been yielded.
                mapElement.Enabled = (bool)element.Element("Enabled");

                // The three optional values fall back to 0 when their element is missing or its
                // text does not parse as an int.
                try { mapElement.Data1 = (int)element.Element("Data1"); }
                catch { mapElement.Data1 = 0; }
                try { mapElement.Data2 = (int)element.Element("Data2"); }
                catch { mapElement.Data2 = 0; }
                try { mapElement.Puddle = (int)element.Element("Puddle"); }
                catch { mapElement.Puddle = 0; }

                yield return mapElement;
            }

            yield break;
        }

        public IEnumerable<StartPosition> ItemsByStartPosition()
        {
            if (File.Exists(_FileName) == false)
            {
                yield break;
            }


            var schemaSet = new XmlSchemaSet();

            schemaSet.Add("", "MapSchema.xsd");

            var document = XDocument.Load(this.FileName);

            IEnumerable<XElement> query = document.Descendants("Start");
            query = query.OrderBy(start => (string)start.Element("Name"));

            foreach (XElement element in query)
            {
                StartPosition startPosition = new StartPosition();

                // Starts are ordered by this same Name text; a missing Name yields null, which
                // replaces the constructor's empty string and sorts before every other name.
                startPosition.Name = (string)element.Element("Name");
                startPosition.X = (int)element.Element("X");
                startPosition.Y = (int)element.Element("Y");

                // Color and Shape are matched to the enum names ignoring letter case; an unknown
                // name throws, and a missing element throws when .Value is read.
                startPosition.Color = (ColorOptions)Enum.Parse(typeof(ColorOptions), element.Element("Color").Value, true);
                startPosition.Shape = (ShapeOptions)Enum.Parse(typeof(ShapeOptions), element.Element("Shape").Value, true);
                startPosition.Size = (int)element.Element("Size");
                startPosition.Weight = (int)element.Element("Weight");
                
                // Only the first character of Sound is kept, so "abc" gives 'a', and empty text is
                // stored as a newline character; the element itself must be present, or reading
                // .Value throws.
                if (string.IsNullOrEmpty(element.Element("Sound").Value))
                {
                    startPosition.Sound = '\n';
                }
                else
                {
                    startPosition.Sound = element.Element("Sound").Value[0];
                }

                // Every remaining field is required and parsed with the same throwing casts as X
                // and Y.
                startPosition.Dummy1 = (int)element.Element("Dummy1");
                startPosition.Dummy2 = (int)element.Element("Dummy2");
                startPosition.Trace = (bool)element.Element("Trace");

                startPosition.Pocket1 = (int)element.Element("Pocket1");
                startPosition.Pocket2 = (int)element.Element("Pocket2");
                startPosition.Pocket3 = (int)element.Element("Pocket3");
                startPosition.Pocket4 = (int)element.Element("Pocket4");
                startPosition.Pocket5 = (int)element.Element("Pocket5");


                yield return startPosition;
            }

            yield break;
        }


        public IEnumerable<FinishPosition> ItemsByFinishPosition()
        {
            if (File.Exists(_FileName) == false)
            {
                yield break;
            }

            var schemaSet = new XmlSchemaSet();

            schemaSet.Add("", "MapSchema.xsd");

            var document = XDocument.Load(this.FileName);

            IEnumerable<XElement> query = document.Descendants("Finish");
            query = query.OrderBy(finish => (string)finish.Element("Name"));

            foreach (XElement element in query)
            {
                FinishPosition finishPosition = new FinishPosition();

                finishPosition.Name = (string)element.Element("Name");
                finishPosition.X = (int)element.Element("X");
                finishPosition.Y = (int)element.Element("Y");

                // FileName, like Name, becomes null when its element is absent, replacing the
                // constructor's empty string; X and Y are required.
                finishPosition.FileName = (string)element.Element("FileName");

                yield return finishPosition;
            }

            yield break;

        }

    }

    public class StartPosition
    {
        public StartPosition()
        {
            Name = System.String.Empty;
            X = 0;
            Y = 0;
        }

        public string Name { get; set; }
        public int X { get; set; }
        public int Y { get; set; }

        public ColorOptions Color { get; set; }
        public ShapeOptions Shape { get; set; }
        public int Size { get; set; }
        public int Weight { get; set; }
        public char Sound { get; set; }
        public int Dummy1 { get; set; }
        public int Dummy2 { get; set; }
        public bool Trace { get; set; }
        public int Pocket1 { get; set; }
        public int Pocket2 { get; set; }
        public int Pocket3 { get; set; }
        public int Pocket4 { get; set; }
        public int Pocket5 { get; set; }
    }

    public class FinishPosition
    {
        public FinishPosition()
        {
            Name = System.String.Empty;
            X = 0;
            Y = 1;
            FileName = System.String.Empty;
        }

        public string Name { get; set; }
        public string FileName { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
    }
}
