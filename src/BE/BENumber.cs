namespace BE
{
	/// <summary>
	/// A game counter such as gold or life.
	/// </summary>
	public class BENumber
	{
		float value;

		public BENumber( float _value )
		{
			value = _value;
		}

		public float Target( )
		{
			return value;
		}

		public void ChangeTo( float _value )
		{
			value = _value;
		}
	};
}
