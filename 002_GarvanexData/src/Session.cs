namespace Garvanex.Data
{
	/// <summary>
	/// A session with the central server and what was read in it.
	/// </summary>
	public class Session
	{
		public DataReader DataReader { get; } = new DataReader();
	}
}
