/*
 * Holds a character's state: name, look, position, facing, sound and integer counters, with Turn
 * rotating the facing by an angle. Every setter ignores a write of the current value. X, Y and
 * Direction raise both PropertyChanged and PropertyChangedByCharacterElement, and Color, Shape,
 * Size, Weight and OutOfBounds raise only the latter. The rest raise nothing, so pocket and Dummy
 * changes go unannounced.
 */
namespace Vellebex.Maze
{
	using System;
	using System.ComponentModel;
	
	public class CharacterElement : INotifyPropertyChanged
	{
		protected string _Name;
		protected ColorOptions _Color;
		protected ShapeOptions _Shape;
		protected int _Size;
		protected int _Weight;
		protected char _Sound;
		protected int _Dummy1;
		protected int _Dummy2;
		protected bool _Trace;
		protected int _Pocket1;
		protected int _Pocket2;
		protected int _Pocket3;
		protected int _Pocket4;
		protected int _Pocket5;
		/// <summary>
		/// Cell coordinates that Character matches against MapElement.X and Y when finding the cell
		/// underneath.
		/// </summary>
		protected int _X;
		protected int _Y;
		protected int _MakeSound;
		protected DirectionOptions _Direction;
		protected bool _OutOfBounds;
		
		/// <summary>
		/// Setters called here raise nothing, because no handler can be attached during
		/// construction. X and Y start at -1, so lookups match only a cell at (-1, -1) until a
		/// position is set.
		/// </summary>
		public CharacterElement()
		{
			this.Name = string.Empty;
			this.Color = ColorOptions.Black;
			this.Shape = ShapeOptions.Dice;
			this.Size = 0;
			this.Weight = 0;
			this.Sound = '\n';
			this._Dummy1 = 0;
			this._Dummy2 = 0;
			this._Trace = false;
			this._Pocket1 = 0;
			this._Pocket2 = 0;
			this._Pocket3 = 0;
			this._Pocket4 = 0;
			this._Pocket5 = 0;
			this.X = -1;
			this.Y = -1;
			this.MakeSound = 1;
			this.Direction = DirectionOptions.Right;
			this._OutOfBounds = false;
		}
		
		public string Name
		{
			get
			{
				return this._Name;
			}
			// Assigning null throws once the constructor has set the empty name.
			set
			{
				if(value != this._Name)
				{
					if(value == null)
					{
						throw new ArgumentNullException();
					}
					this._Name = value;
				}
			}
		}
		
		public ColorOptions Color
		{
			get
			{
				return this._Color;
			}
			set
			{
				if(value != this._Color)
				{
					this._Color = value;
					PropertyChangedByCharacterElementEventArgs eargs = new PropertyChangedByCharacterElementEventArgs();
					eargs.PropertyName = "Color";
					eargs.Element = this;
					this.RaisePropertyChangedByCharacterElement(eargs);
				}
			}
		}
		
		public ShapeOptions Shape
		{
			get
			{
				return this._Shape;
			}
			set
			{
				if(value != this._Shape)
				{
					this._Shape = value;
					PropertyChangedByCharacterElementEventArgs eargs = new PropertyChangedByCharacterElementEventArgs();
					eargs.PropertyName = "Shape";
					eargs.Element = this;
					this.RaisePropertyChangedByCharacterElement(eargs);
				}
			}
		}
		
		/// <summary>
		/// Get("Size", ...) adds to it, and each nonzero addition raises
		/// PropertyChangedByCharacterElement.
		/// </summary>
		public int Size
		{
			get
			{
				return this._Size;
			}
			set
			{
				if(value != this._Size)
				{
					this._Size = value;
					PropertyChangedByCharacterElementEventArgs eargs = new PropertyChangedByCharacterElementEventArgs();
					eargs.PropertyName = "Size";
					eargs.Element = this;
					this.RaisePropertyChangedByCharacterElement(eargs);
				}
			}
		}
		
		public int Weight
		{
			get
			{
				return this._Weight;
			}
			set
			{
				if(value != this._Weight)
				{
					this._Weight = value;
					PropertyChangedByCharacterElementEventArgs eargs = new PropertyChangedByCharacterElementEventArgs();
					eargs.PropertyName = "Weight";
					eargs.Element = this;
					this.RaisePropertyChangedByCharacterElement(eargs);
				}
			}
		}
		
		public char Sound
		{
			get
			{
				return this._Sound;
			}
			set
			{
				if(value != this._Sound)
				{
					switch(value)
					{
						case '\n':
						{
							break;
						}
						case 'A':
						{
							break;
						}
						case 'B':
						{
							break;
						}
						case 'C':
						{
							break;
						}
						case 'D':
						{
							break;
						}
						case 'E':
						{
							break;
						}
						case 'F':
						{
							break;
						}
						case 'G':
						{
							break;
						}
						default:
						{
							new ArgumentOutOfRangeException();
							break;
						}
					}
					this._Sound = value;
				}
			}
		}
		
		public int Dummy1
		{
			get
			{
				return this._Dummy1;
			}
			set
			{
				if(value != this._Dummy1)
				{
					this._Dummy1 = value;
				}
			}
		}
		
		public int Dummy2
		{
			get
			{
				return this._Dummy2;
			}
			set
			{
				if(value != this._Dummy2)
				{
					this._Dummy2 = value;
				}
			}
		}
		
		public bool Trace
		{
			get
			{
				return this._Trace;
			}
			set
			{
				if(value != this._Trace)
				{
					this._Trace = value;
				}
			}
		}
		
		/// <summary>
		/// The main counter exchanged with cells: Character's GetAutomatic, GetA, SetD and SetA
		/// move amounts between it and Data1, and Move subtracts Puddle from it.
		/// </summary>
		public int Pocket1
		{
			get
			{
				return this._Pocket1;
			}
			set
			{
				if(value != this._Pocket1)
				{
					this._Pocket1 = value;
				}
			}
		}
		
		/// <summary>
		/// Collects Data2 through Character.Get(int).
		/// </summary>
		public int Pocket2
		{
			get
			{
				return this._Pocket2;
			}
			set
			{
				if(value != this._Pocket2)
				{
					this._Pocket2 = value;
				}
			}
		}
		
		public int Pocket3
		{
			get
			{
				return this._Pocket3;
			}
			set
			{
				if(value != this._Pocket3)
				{
					this._Pocket3 = value;
				}
			}
		}
		
		public int Pocket4
		{
			get
			{
				return this._Pocket4;
			}
			set
			{
				if(value != this._Pocket4)
				{
					this._Pocket4 = value;
				}
			}
		}
		
		public int Pocket5
		{
			get
			{
				return this._Pocket5;
			}
			set
			{
				if(value != this._Pocket5)
				{
					this._Pocket5 = value;
				}
			}
		}
		
		/// <summary>
		/// Raises both events on each change, so a Move that changes both axes announces X before
		/// Y.
		/// </summary>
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
					this._X = value;
					this.RaisePropertyChanged("X");
					PropertyChangedByCharacterElementEventArgs eargs = new PropertyChangedByCharacterElementEventArgs();
					eargs.PropertyName = "X";
					eargs.Element = this;
					this.RaisePropertyChangedByCharacterElement(eargs);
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
					this._Y = value;
					this.RaisePropertyChanged("Y");
					PropertyChangedByCharacterElementEventArgs eargs = new PropertyChangedByCharacterElementEventArgs();
					eargs.PropertyName = "Y";
					eargs.Element = this;
					this.RaisePropertyChangedByCharacterElement(eargs);
				}
			}
		}
		
		public DirectionOptions Direction
		{
			get
			{
				return this._Direction;
			}
			set
			{
				if(value != this._Direction)
				{
					this._Direction = value;
					this.RaisePropertyChanged("Direction");
					PropertyChangedByCharacterElementEventArgs eargs = new PropertyChangedByCharacterElementEventArgs();
					eargs.PropertyName = "Direction";
					eargs.Element = this;
					this.RaisePropertyChangedByCharacterElement(eargs);
				}
			}
		}
		
		/// <summary>
		/// Character.Move sets 0 after a step of nonzero length onto an Enabled cell, and 1 after a
		/// zero-length check or a blocked step.
		/// </summary>
		public int MakeSound
		{
			get
			{
				return this._MakeSound;
			}
			set
			{
				if(value != this._MakeSound)
				{
					this._MakeSound = value;
				}
			}
		}
		
		public bool OutOfBounds
		{
			get
			{
				return this._OutOfBounds;
			}
			set
			{
				if(value != this._OutOfBounds)
				{
					this._OutOfBounds = value;
					PropertyChangedByCharacterElementEventArgs eargs = new PropertyChangedByCharacterElementEventArgs();
					eargs.PropertyName = "OutOfBounds";
					eargs.Element = this;
					this.RaisePropertyChangedByCharacterElement(eargs);
				}
			}
		}
		
		/// <summary>
		/// Adds the turn's integer value to the current Direction value and wraps once into 0 to
		/// 359. If Direction is 270 and the turn adds 90, 360 becomes 0; if Direction is 0 and the
		/// turn adds -90, the result becomes 270.
		/// </summary>
		public void Turn(TurnOptions value)
		{
			int angle =  (int) this.Direction;
			angle += (int)value;
			if(angle == 360)
			{
				angle = 0;
			}
			else if(angle < 0)
			{
				angle += 360;
			}
			else if(angle > 360)
			{
				angle -= 360;
			}
			// Enum.ToObject accepts any integer, so a sum that names no DirectionOptions member is
			// stored as is, and Move's switch then matches none of its cases.
			this.Direction = (DirectionOptions) Enum.ToObject(typeof(DirectionOptions), angle);
		}
		
		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void RaisePropertyChanged(string propertyName)
		{
			if(this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// MemberwiseClone copies every field, including the event backing fields, so the copy
		/// starts with the same subscribers as the original.
		/// </summary>
		public CharacterElement Clone()
		{
			CharacterElement c = (CharacterElement) this.MemberwiseClone();
			c.Name = (string) this.Name.Clone();
			return c;
		}
		
		/// <summary>
		/// Carries a property name with the sender; Character also raises it with program markers
		/// that are not property names.
		/// </summary>
		public event EventHandler<PropertyChangedByCharacterElementEventArgs> PropertyChangedByCharacterElement;
		
		protected virtual void RaisePropertyChangedByCharacterElement(PropertyChangedByCharacterElementEventArgs e)
		{
			if(this.PropertyChangedByCharacterElement != null)
			{
				this.PropertyChangedByCharacterElement(this, e);
			}
		}
	}
}
