/*
 * Represents one map cell: its coordinates, whether it can be entered, two integer amounts and a
 * Puddle cost. Each setter raises PropertyChanged only when the value really changes, and
 * MapControl forwards those notifications with the cell attached.
 */
namespace Vellebex.Maze
{
	using System.ComponentModel;
	
	public class MapElement : INotifyPropertyChanged
	{
		protected bool _Enabled;
		protected int _Data1;
		protected int _Data2;
		protected int _X;
		protected int _Y;
		protected int _Puddle;
		
		/// <summary>
		/// A default cell sits at (-1, -1), disabled, with all amounts at 0; the setters fire here,
		/// but no handler can be subscribed yet.
		/// </summary>
		public MapElement()
		{
			this.X = -1;
			this.Y = -1;
			this.Enabled = false;
			this.Data1 = 0;
			this.Data2 = 0;
			this.Puddle = 0;
		}
		/// <summary>
		/// Runs the default constructor first, so the amounts and Puddle stay 0 and only position
		/// and Enabled are set.
		/// </summary>
		public MapElement(int x,int y,bool enabled):this()
		{
			this.X = x;
			this.Y = y;
			this.Enabled = enabled;
		}
		public bool Enabled
		{
			get
			{
				return this._Enabled;
			}
			set
			{
				if(value != this._Enabled)
				{
					this._Enabled =  value;
					this.RaisePropertyChanged("Enabled");
				}
			}
		}
		public int X
		{
			get
			{
				return this._X;
			}
			set
			{
				if(value != this._X)
				{
					this._X =  value;
					this.RaisePropertyChanged("X");
				}
			}
		}
		public int Y
		{
			get
			{
				return this._Y;
			}
			set
			{
				if(value != this._Y)
				{
					this._Y =  value;
					this.RaisePropertyChanged("Y");
				}
			}
		}
		public int Data1
		{
			get
			{
				return this._Data1;
			}
			set
			{
				if(value != this._Data1)
				{
					this._Data1 =  value;
					this.RaisePropertyChanged("Data1");
				}
			}
		}
		public int Data2
		{
			get
			{
				return this._Data2;
			}
			set
			{
				if(value != this._Data2)
				{
					this._Data2 =  value;
					this.RaisePropertyChanged("Data2");
				}
			}
		}
		/// <summary>
		/// Subtracted from a character's Pocket1 when a move ends on this cell.
		/// </summary>
		public int Puddle
		{
			get
			{
				return this._Puddle;
			}
			set
			{
				if(value != this._Puddle)
				{
					this._Puddle =  value;
					this.RaisePropertyChanged("Puddle");
				}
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
	}
}
