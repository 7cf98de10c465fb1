namespace Garvanex.Data
{
	/// <summary>
	/// A session with the central server and what was read in it.
	/// </summary>
	public class Session
	{
		/// <summary>
		/// The reader is created with the session and cannot be replaced. DataManager and Server
		/// are assigned later.
		/// </summary>
		public DataReader DataReader { get; } = new DataReader();

		/// <summary>
		/// The requests of the session to the server (those of its <see cref="GarvanexConnection"/>).
		/// </summary>
		public DataManager DataManager { get; set; }

		/// <summary>
		/// The server the session is connected to.
		/// </summary>
		public CentralServer.Server Server { get; set; }
	}
}
