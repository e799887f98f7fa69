/*
 * Holds the cells of one map, loaded through MapXMLLoader from the file named by FileName, and
 * relays each cell's PropertyChanged as PropertyChangedByMapElement with the cell attached.
 * Changing FileName reloads the cells at once, and Find filters the current list lazily. Start and
 * finish positions are read from the loader on every enumeration rather than stored.
 */
namespace Vellebex.Maze
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.ComponentModel;
	using Microsoft.VisualBasic;

	public class MapControl : INotifyPropertyChanged
	{
		private string _FileName;
		private MapXMLLoader _MapXMLLoader;
		private List<MapElement> _MapElements;
		
		public MapControl(string fileName)
		{
			this._MapXMLLoader = new MapXMLLoader();
			this._MapXMLLoader.FileName = fileName;
			this._MapElements = new List<MapElement>();
			// Set last, once the loader and list exist, because the setter calls Refresh.
			this.FileName = fileName;
		}
		
		public int Layer { get; set; }
		public string FileName
		{
			get
			{
				return this._FileName;
			}
			set
			{
				if(value != this._FileName)
				{
					this._FileName = value;
					this._MapXMLLoader.FileName = value;
					this.RaisePropertyChanged("FileName");

					this.Refresh();
				}
			}
		}
		/// <summary>
		/// The setter swaps in a list without attaching the relay handlers, so changes to its cells
		/// are not forwarded until Refresh runs.
		/// </summary>
		public List<MapElement> Source
		{
			get
			{
				return this._MapElements;
			}
			set
			{
				if(value == null)
				{
					throw new ArgumentNullException();
				}
				this._MapElements = value;
			}
		}
		
		/// <summary>
		/// Clears the old list before replacing it, so anyone holding the previous Source sees it
		/// empty; each new cell then gets a handler that rewraps its PropertyChanged.
		/// </summary>
		public void Refresh()
		{
			this._MapElements.Clear();
			this._MapElements = this._MapXMLLoader.ItemsByMapElement().ToList();
			foreach(var element in this.Source)
			{
				
				element.PropertyChanged += (sender, e) => 
				{
					PropertyChangedByMapElementEventArgs eargs = new 
						PropertyChangedByMapElementEventArgs();
					eargs.PropertyName = e.PropertyName;
					eargs.Element = (MapElement) sender;
					this.RaisePropertyChangedByMapElement(eargs);
				};
			}
		}
		
		/// <summary>
		/// Runs the predicate only while the caller enumerates; adding or removing cells in Source
		/// during that loop makes List enumeration throw InvalidOperationException.
		/// </summary>
		public IEnumerable<MapElement> Find(Predicate<MapElement> predicate)
		{
			foreach(var element in this.Source)
			{
				if(predicate(element))
				{
					yield return element;
				}
			}
		}
		public IEnumerable<StartPosition> ItemsByStartPosition()
		{
			foreach(var pos in this._MapXMLLoader.ItemsByStartPosition())
			{
				yield return pos;
			}
		}
		public IEnumerable<FinishPosition> ItemsByFinishPosition()
		{
			foreach(var pos in this._MapXMLLoader.ItemsByFinishPosition())
			{
				yield return pos;
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if(this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		public event EventHandler<PropertyChangedByMapElementEventArgs> PropertyChangedByMapElement;
		
		protected virtual void RaisePropertyChangedByMapElement(PropertyChangedByMapElementEventArgs e)
		{
			if(this.PropertyChangedByMapElement != null)
			{
				this.PropertyChangedByMapElement(this, e);
			}
		}
	}
}
