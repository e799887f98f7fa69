/*
 * Moves a maze character over the cells of a MapControl and trades integer amounts between its
 * pockets and either the cell under it or the cell above a given point. Each move and transfer
 * finds cells by coordinate through MapControl.Find, so Map must be set first. Directional methods
 * walk one step at a time through Move, which raises Moved or NotMoved. The int-returning
 * transfers give 0 for success, 1 when no usable Enabled cell is found and 2 for a partial amount.
 */
namespace Vellebex.Maze
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	
	public class Character : CharacterElement
	{
		private MapControl _Map;
		
		public Character()
		{
		}
		
		public Character(MapControl map)
		{
			this.Map = map;
		}
		
		public MapControl Map
		{
			get
			{
				return this._Map;
			}
			set
			{
				// The null check sits inside the change test, so assigning null while _Map is
				// still null is accepted.
				if(value != this._Map)
				{
					if(value == null)
					{
						throw new ArgumentNullException();
					}
					this._Map = value;
				}
			}
		}
		
		public int Move()
		{
			return Move(1, true);
		}
		
		/// <summary>
		/// Moves n steps along Direction only if a cell at the target is Enabled. Returns 0 when
		/// moved, 1 when a disabled cell blocks it, 2 when no cell is there; with several cells at
		/// one spot, the last one visited decides.
		/// </summary>
		public int Move(int n, bool last_step)
		{
			int result = 2;

			if(n<0)
			{
				throw new ArgumentOutOfRangeException();
			}
			
			int x = 0;
			int y = 0;
			
			switch(this.Direction)
			{
				case DirectionOptions.Right:
				{
					x = X + n;
					y = Y;
					break;
				}
				case DirectionOptions.Up:
				{
					x = X;
					y = Y - n;
					break;
				}
				case DirectionOptions.Left:
				{
					x = X - n;
					y = Y;
					break;
				}
				case DirectionOptions.Down:
				{
					x = X;
					y = Y + n;
					break;
				}
			}
			
			foreach(var mapElement in this._Map.Find(mapElement =>mapElement.X == x && mapElement.Y == y))
			{
				if(mapElement.Enabled)
				{
					// Puddle is charged only on the last step, so Right(3) deducts just the puddle
					// of the cell it ends on.
					if(last_step && mapElement.Puddle > 0)
					{
						this.Pocket1 -= mapElement.Puddle;
					}
					
					this.X = x;
					this.Y = y;
					
					result = 0;
				
					// MakeSound is 0 after a real step; a zero-length call, as Get makes after
					// changing X or Y, sets it to 1.
					if(n != 0)
					{
						this.MakeSound = 0;
					}
					else
					{
						this.MakeSound = 1;
					}
					this.OnMoved(new MovedEventArgs(){Name = Name, X = x, Y = y});
				}
				else 
				{
					result = 1;
				}
			}
			
			// Only the disabled-cell case raises NotMoved; a target with no cell raises nothing
			// and leaves MakeSound unchanged.
			if(result == 1)
			{
				this.MakeSound = 1;
				this.OnNotMoved(new NotMovedEventArgs(){Name = Name, X = x, Y = y});
			}	
			
			return result;
		}
		
		public int Right()
		{
			return Right(1);
		}
		
		/// <summary>
		/// Steps one cell at a time, passing last_step only on the final one; a blocked step does
		/// not end the loop, so the result is the last step's. Up, Left and Down work the same way.
		/// </summary>
		public int Right(int n)
		{
			int result = 0;
			Direction = DirectionOptions.Right;
			
			for(int i=1;i<=n;i++)
			{	
				result = Move(1,i == n);
			}
			return result;
		}
		
		public int Up()
		{
			return Up(1);
		}
		
		public int Up(int n)
		{
			int result = 0;
			Direction = DirectionOptions.Up;
			
			for(int i=1;i<=n;i++)
			{
				result = Move(1,i == n);
			}
			return result;
		}
		
		public int Left()
		{
			return Left(1);
		}
		
		public int Left(int n)
		{
			int result = 0;
			Direction = DirectionOptions.Left;
			
			for(int i=1;i<=n;i++)
			{
				result = Move(1,i == n);
			}
			return result;
		}
		
		public int Down()
		{
			return Down(1);
		}
		
		public int Down(int n)
		{
			int result = 0;
			Direction = DirectionOptions.Down;
			
			for(int i=1;i<=n;i++)
			{
				result = Move(1,i == n);
			}
			return result;
		}
		
		/// <summary>
		/// Returns Data2 of the first cell underneath, Enabled or not, or 0 when there is none.
		/// </summary>
		public int ReadData2()
		{
			foreach(var mapElement in this._Map.Find(mapElement =>mapElement.X == _X && mapElement.Y == _Y))
			{
				return mapElement.Data2;
			}
			
			return 0;
		}
		
		/// <summary>
		/// Adds the cell value named by content to the character member named by destination.
		/// Returns 0 on success, 1 when no enabled cell is under the character, or the value itself
		/// when destination is "index".
		/// </summary>
		public int Get(string destination,string content)
		{
			// Stays 1 until an Enabled cell is found underneath; after that, an unrecognised
			// destination or content still yields 0.
			int result = 1;
			
			foreach(var mapElement in this._Map.Find(mapElement =>mapElement.X == _X && mapElement.Y == _Y))
			{
				int data = 0;
				
				if(mapElement.Enabled)
				{
					// "Stop" forces the amount to 1 regardless of destination.
					if(content.Equals("Stop"))
					{
						data = 1;
					}
					else if(content.Equals("Data1"))
					{
						data =  mapElement.Data1;
					}
					else if(content.Equals("Data2"))
					{	
						data = mapElement.Data2;
					}
					else if(content.Equals("Puddle"))
					{
						// Negated, so Puddle 3 added to Pocket1 5 leaves 2.
						data = -mapElement.Puddle;
					}
						
					if(destination.Equals("Size"))
					{
						Size += data;
					}
					else if(destination.Equals("Weight"))
					{
						Weight += data;
					}
					else if(destination.Equals("Dummy1"))
					{
						Dummy1 += data;
					}
					else if(destination.Equals("Dummy2"))
					{
						Dummy2 += data;
					}
					else if(destination.Equals("Pocket1"))
					{
						Pocket1 += data;
					}
					else if(destination.Equals("Pocket2"))
					{
						Pocket2 += data;
					}
					else if(destination.Equals("Pocket3"))
					{
						Pocket3 += data;
					}
					else if(destination.Equals("Pocket4"))
					{
						Pocket4 += data;
					}
					else if(destination.Equals("Pocket5"))
					{
						Pocket5 += data;
					}
					else if(destination.Equals("X"))
					{
						// The new coordinate is kept even if its cell is disabled; Move(0, true)
						// then raises Moved or NotMoved and charges that cell's Puddle.
						X += data;
						Move(0, true);
					}
					else if(destination.Equals("Y"))
					{
						Y += data;
						Move(0, true);
					}
					else if(destination.Equals("index"))
					{
						return data;
					}
					
					result = 0;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Copies up to n of Data2 into Pocket2 without lowering Data2: Data2 3 with n 5 adds 3 and
		/// returns 2, while the full n returns 0.
		/// </summary>
		public int Get(int n)
		{
			if(n < 1)
			{
				throw new ArgumentOutOfRangeException();
			}
			
			int result = 1;
			
			foreach(var mapElement in this._Map.Find(mapElement =>mapElement.X == _X && mapElement.Y == _Y))
			{
				if(mapElement.Enabled)
				{
					if(mapElement.Data2 > 0)
					{
						if(mapElement.Data2 < n)
						{
							Pocket2 += mapElement.Data2;
							result = 2;
						}
						else
						{
							Pocket2 += n;
							result = 0;
						}
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Adds Data1 to Pocket1 but leaves the cell's Data1 unchanged.
		/// </summary>
		public int GetAutomatic()
		{
			int result = 1;

			foreach(var mapElement in this._Map.Find(mapElement =>mapElement.X == _X && mapElement.Y == _Y))
			{
				if(mapElement.Enabled)
				{
					if(mapElement.Data1 > 0)
					{	
						Pocket1 += mapElement.Data1;
						result = 0;
					}
				}
			}
			return result;
		}
		
		public void SetD()
		{
			foreach(var mapElement in this._Map.Find(mapElement =>mapElement.X == _X && mapElement.Y == _Y))
			{
				if(mapElement.Enabled)
				{
					if(Pocket1 > 0)
					{
						mapElement.Data1 += Pocket1;
						Pocket1 = 0;
					}
				}
			}
		}
		
		/// <summary>
		/// Moves the smaller of n and Pocket1, so Pocket1 4 with n 6 moves 4 and leaves Pocket1 at
		/// 0.
		/// </summary>
		public void SetD(int n)
		{
			if(n < 1)
			{
				throw new ArgumentOutOfRangeException();
			}

			foreach(var mapElement in this._Map.Find(mapElement =>mapElement.X == _X && mapElement.Y == _Y))
			{
				if(mapElement.Enabled)
				{
					if(Pocket1 > 0)
					{
						if(Pocket1 < n)
						{
							mapElement.Data1 += Pocket1;
							Pocket1 -= Pocket1;
						}
						else
						{
							mapElement.Data1 += n;
							Pocket1 -= n;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// The X and Y parameters hide the inherited properties, so the lookup targets (X, Y - 1),
		/// one row above the given point, and that cell's positive Data1 moves wholly into Pocket1.
		/// </summary>
		public int GetA(int X,int Y)
		{
			int result = 1;

			foreach(var mapElement in this._Map.Find(mapElement =>mapElement.X == X && mapElement.Y == Y - 1))
			{
				if(mapElement.Enabled)
				{
					if(mapElement.Data1 > 0)
					{	
						Pocket1 += mapElement.Data1;
						mapElement.Data1 = 0;
						result = 0;
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Takes at most n from Data1 at (X, Y - 1): Data1 7 with n 5 moves 5, leaves 2 and returns
		/// 0.
		/// </summary>
		public int GetA(int n,int X,int Y)
		{
			int result = 1;
			
			if(n < 1)
			{
				throw new ArgumentOutOfRangeException();
			}
			
			foreach(var mapElement in this._Map.Find(mapElement =>mapElement.X == X && mapElement.Y == Y - 1))
			{
				if(mapElement.Enabled)
				{
					if(mapElement.Data1 > 0)
					{
						if(mapElement.Data1 < n)
						{
							Pocket1 += mapElement.Data1;
							mapElement.Data1 -= mapElement.Data1;
							result = 2;
						}
						else
						{
							Pocket1 += n;
							mapElement.Data1 -= n;
							result = 0;
						}
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Reverse of GetA(X, Y), filling Data1 at (X, Y - 1) from Pocket1.
		/// </summary>
		public void SetA(int X,int Y)
		{
			foreach(var mapElement in this._Map.Find(mapElement =>mapElement.X == X && mapElement.Y == Y - 1))
			{
				if(mapElement.Enabled)
				{
					if(Pocket1 > 0)
					{
						mapElement.Data1 += Pocket1;
						Pocket1 = 0;
					}
				}
			}
		}
		
		public void SetA(int n,int X, int Y)
		{
			if(n < 1)
			{
				throw new ArgumentOutOfRangeException();
			}
			
			foreach(var mapElement in this._Map.Find(mapElement =>mapElement.X == X && mapElement.Y == Y - 1))
			{
				if(mapElement.Enabled)
				{
					if(Pocket1 > 0)
					{
						if(Pocket1 < n)
						{
							mapElement.Data1 += Pocket1;
							Pocket1 -= Pocket1;
						}
						else
						{
							mapElement.Data1 += n;
							Pocket1 -= n;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Changes no property; the marker in PropertyName tells PropertyChangedByCharacterElement
		/// listeners which program event happened, as in the EndProgram methods.
		/// </summary>
		public void BeginProgram()
		{
			PropertyChangedByCharacterElementEventArgs eargs = new PropertyChangedByCharacterElementEventArgs();
			eargs.PropertyName = "BeginProgramSuccess";
			eargs.Element = this;
			this.RaisePropertyChangedByCharacterElement(eargs);
		}
		
		public void EndProgram()
		{
			PropertyChangedByCharacterElementEventArgs eargs = new PropertyChangedByCharacterElementEventArgs();
			eargs.PropertyName = "EndProgramSuccess";
			eargs.Element = this;
			this.RaisePropertyChangedByCharacterElement(eargs);
		}
		
		public void EndProgramNoRule()
		{
			PropertyChangedByCharacterElementEventArgs eargs = new PropertyChangedByCharacterElementEventArgs();
			eargs.PropertyName = "EndProgramSuccessNoRule";
			eargs.Element = this;
			this.RaisePropertyChangedByCharacterElement(eargs);
		}
		
		public void EndProgramNotSuccess()
		{
			PropertyChangedByCharacterElementEventArgs eargs = new PropertyChangedByCharacterElementEventArgs();
			eargs.PropertyName = "EndProgramNotSuccess";
			eargs.Element = this;
			this.RaisePropertyChangedByCharacterElement(eargs);
		}
			
		public event EventHandler<MovedEventArgs> Moved;
		
		protected virtual void OnMoved(MovedEventArgs e)
		{
			if(this.Moved!=null)
			{
				Moved(this,e);
			}
		}
		
		/// <summary>
		/// Raised by Move when a disabled cell refuses the target, carrying that target.
		/// </summary>
		public event EventHandler<NotMovedEventArgs> NotMoved;
		
		protected virtual void OnNotMoved(NotMovedEventArgs e)
		{
			if(this.NotMoved!=null)
			{
				NotMoved(this,e);
			}
		}
		
	}
}
