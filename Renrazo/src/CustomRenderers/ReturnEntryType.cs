/*
 * Plain enumerations used by other parts of the app; none sets explicit values, so each counts up
 * from 0.
 */
namespace Renrazo.CustomRenderers
{
	public enum ReturnEntryType
	{
		Go,
		Next,
		Done,
		Send,
		Search
	}
}
namespace Renrazo.Entities
{
	public enum EN_PARAMETER_CODE
	{
		FTPServer,
		FTPPort,
		FTPUser,
		FTPPassword,
		FTPPath,
		mediaPath,
		/// <summary>
		/// NULL is an ordinary member worth 6; default(EN_PARAMETER_CODE) is FTPServer, not NULL.
		/// </summary>
		NULL
	}
}
namespace Renrazo.Logic.Flyout
{
	public enum FlyoutMenuItems_ENUM
	{
		Maintenance,
		Machines,
		Home
	}
}
namespace Renrazo.Server.Service
{

	public enum FtpType
	{
		Ftp,
		Sftp
	}

	public enum FtpStates
	{
		Added,
		Ready,
		Send,
		ErrorSend,
		FileNotFound,
		Success
	}
}
