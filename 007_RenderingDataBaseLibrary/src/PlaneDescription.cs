/*
 * Stores a plane's position in world space and its offset from a fixed origin. IsDirty is set on
 * construction and on every world-position set, and nothing here clears it.
 */
namespace RenderingDataBaseLibrary
{
	public class PlaneDescription 
	{
		protected float _origin;
		protected float _position;
		public bool IsDirty; 

		public float PositionInWorld 
		{ 
			get{ 
				return _position;
			} 
			set {
				_position = value;
				IsDirty = true;
			}
		}

		public float PositionInsideObject 
		{ 
			get {
				// Example: origin 5 with world position 12 gives 7.
				return _position - _origin;
			}
		}
			
		public PlaneDescription (float origin)
		{
			_origin = origin;
			_position = origin;
			IsDirty = true;
		}
	}
}
