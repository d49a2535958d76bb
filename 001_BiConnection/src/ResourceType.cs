/*
 * Declares the callback type that receives a SockMsg, along with small enums for resources,
 * transfers, protocol tags, request kinds and connection state.
 */
namespace BiConnection
{
	public delegate void ClientCallback(SockMsg ar);
	public enum DomainType:byte
	{
		Local  = 0,
		Network  = 1,
		Ftp  = 2
	}
	public enum ResourceType:byte
	{
		File   = 0,
		Folder = 1,
		Zip    = 2
	}
	public enum TransType:byte
	{
		Move	= 0,
		Copy	= 1,
		Compress= 2		
	}
	/// <summary>
	/// XTrans.Valid checks only the get and put tags, and only the login, register, file and
	/// solution kinds.
	/// </summary>
	public enum eTag:int
	{
		none	= 0,
		get		= 1,
		put		= 2,
		data	= 3,
		sync	= 4,
		quit	= 5
	}
	public enum eWhat:int
	{
		none	= 0,
		login	= 1,
		register= 2,
		dir		= 3,
		file	= 4,
		quit	= 5,
		solution= 6
	}
	public enum ConnectionStatus:int
	{
		unk		=0,
		alive	=1,
		broken	=2,
		WAIT_FOR_REPLY	=3	// a request waits for the server's reply
	}
}
