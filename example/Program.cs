using System;

namespace Example
{
	public static class Program
	{
		/// <summary>
		/// One command a line on standard input, until its end or the game quits.
		/// </summary>
		public static void Main( )
		{
			Stage stage = new Stage( );
			Console.Write( stage.Run( "look Canvas" ) );

			string line;
			while( ( line = Console.ReadLine( ) ) != null )
			{
				string output = stage.Run( line );
				Console.Write( "> " + line + "\n" + output );
				if( output.Contains( "  quit\n" ) )
					break;
			}
		}
	}
}
